/*
 * Drives a real browser through WaApi and ScraperBase against index.html from the test output
 * folder. The tests check that Start opens the page, that Close and then Quit end the session, and
 * that a shared cache name keeps page storage from one start to the next. They also check that
 * Start throws a timeout on about:blank, that cancelling ScraperBase's token disposes the driver,
 * and that NullWebElement reads as empty and hidden.
 */
using OpenQA.Selenium;
using Wa.Api;
using Xunit;

namespace BackEnd.Tests;

/// <summary>
/// One browser at a time: ScraperBase always opens the same profile folder.
/// </summary>
[Collection("browser")]
public class BrowserTests
{
    /// <summary>
    /// The absolute path is turned into a file URI so the driver can load the page from disk.
    /// </summary>
    private static readonly string StubPage = new Uri(Path.Combine(AppContext.BaseDirectory, "index.html")).AbsoluteUri;

    [Fact]
    public void WaApi_StartOpensThePage_CloseAndQuitEndIt()
    {
        var api = new WaApi("wa-api-test");
        api.Start(StubPage);
        try
        {
            Assert.Equal("WhatsApp Web stand-in", api.Driver.FindElement(By.Id("app")).Text);
            api.Close();
            // After Close, looking up the element fails with a WebDriverException, but the driver
            // still exists, so Quit in the finally block can end it.
            Assert.ThrowsAny<WebDriverException>(() => api.Driver.FindElement(By.Id("app")));
        }
        finally
        {
            api.Quit();
        }
        // Once Quit has run, even reading Url throws ObjectDisposedException, so Quit disposes the
        // driver rather than only closing the window.
        Assert.Throws<ObjectDisposedException>(() => api.Driver.Url);
    }

    [Fact]
    public void WaApi_CacheNameKeepsThePageDataForTheNextStart()
    {
        // A fresh value each run, so a match cannot come from storage left over by an earlier run.
        var value = Guid.NewGuid().ToString();
        var first = new WaApi("wa-api-test");
        first.Start(StubPage);
        first.Driver.ExecuteScript("localStorage.setItem('session', arguments[0])", value);
        first.Quit();

        // Same cache name as the first instance, so the value can only come back through the
        // storage kept under that name.
        var second = new WaApi("wa-api-test");
        second.Start(StubPage);
        try
        {
            Assert.Equal(value, second.Driver.ExecuteScript("return localStorage.getItem('session')"));
        }
        finally
        {
            second.Quit();
        }
    }

    [Fact]
    public void WaApi_StartRethrowsWhenThePageHasNoApp()
    {
        var api = new WaApi();
        try
        {
            // about:blank has no app element, so Start must rethrow the timeout rather than
            // return; Quit still runs afterwards.
            Assert.Throws<WebDriverTimeoutException>(() => api.Start("about:blank"));
        }
        finally
        {
            api.Quit();
        }
    }

    [Fact]
    public void ScraperBase_CancellingTheTokenQuitsTheBrowser()
    {
        var scraper = new ScraperBase();
        using var cancellation = new CancellationTokenSource();
        scraper.Start(StubPage, cancellation.Token);
        Assert.Equal("WhatsApp", scraper.Driver.Title);
        // Cancelling alone, with no Quit call, must be enough to dispose the driver.
        cancellation.Cancel();
        Assert.Throws<ObjectDisposedException>(() => scraper.Driver.Url);
    }

    [Fact]
    public void NullWebElement_IsEmptyAndHidden()
    {
        var api = new WaApi();
        api.Start(StubPage);
        try
        {
            // The test expects empty strings, not null, from Text and GetAttribute, and false from
            // Displayed.
            var element = new NullWebElement(api.Driver, "missing");
            Assert.Equal("", element.Text);
            Assert.False(element.Displayed);
            Assert.Equal("", element.GetAttribute("id"));
        }
        finally
        {
            api.Quit();
        }
    }
}
