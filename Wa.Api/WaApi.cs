/*
 * Drives one Chrome window through Selenium, by default on WhatsApp Web. The constructor makes
 * sure the AppData "driver" folder exists, builds the driver service from it, and sets the Chrome
 * options. Start launches the browser, opens the URL and waits for the app element. Driver is
 * usable only after Start, and Quit ends the session.
 */
using System;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using log4net;
using Newtonsoft.Json.Linq;
using log4net.Config;

namespace Wa.Api
{
    public sealed class WaApi
    {
        private WebDriver _driver;
        public WebDriver Driver { get { return _driver; } set { _driver = value; } }
        readonly ILog _logger = LogManager.GetLogger(typeof(WaApi));
        private ChromeDriverService _driverService;
        private ChromeOptions _options;
        /// <summary>
        /// CreateDefaultService looks for the ChromeDriver executable in this folder.
        /// </summary>
        private string driverPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "driver");
        /// <summary>
        /// A null or empty cacheName starts Chrome in incognito mode with no profile folder. Any
        /// other name is used as a profile folder under AppData, which is created if missing and
        /// reused on later runs.
        /// </summary>
        public WaApi(string cacheName = null)
        {
            if (!System.IO.Directory.Exists(driverPath))
            {
                System.IO.Directory.CreateDirectory(driverPath);
            }
            _driverService = ChromeDriverService.CreateDefaultService(driverPath);
            _driverService.HideCommandPromptWindow = true;
            
            _options = new ChromeOptions();
            _options.AddArgument("--disable-notifications");
            _options.AddExcludedArgument("enable-automation");
            _options.AddArgument("--log-level=3");
            _options.AddArgument("no-sandbox");
            // Sets a fixed 1366x768 window size, so the page is laid out the same way on each run.
            _options.AddArgument("window-size=1366,768");

            //设置是否显示“受控制浏览器”
            _options.AddAdditionalOption("useAutomationExtension", false);

            // Incognito saves nothing to the profile, so it is left out when a cacheName keeps the session
            if (string.IsNullOrEmpty(cacheName))
            {
                _options.AddArguments("--incognito");
            }
            _options.AddArguments("--disable-infobars");
            _options.AddArguments("--disable-extensions");

            if (!string.IsNullOrEmpty(cacheName))
            {
                string temp = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), cacheName);
                if (!System.IO.Directory.Exists(temp))
                {
                    System.IO.Directory.CreateDirectory(temp);
                }
                _options.AddArgument("--user-data-dir=" + temp);
            }
        }

        /// <summary>
        /// Unlike ScraperBase.Start, this method takes no cancellation token, and a failed load
        /// leaves the browser running until Quit is called.
        /// </summary>
        public void Start(string url = "https://web.whatsapp.com/")
        {
            _driver = new ChromeDriver(_driverService, _options);
            try
            {
                _driver.Navigate().GoToUrl(url);

                var wait = new WebDriverWait(_driver, new TimeSpan(0, 0, 2));
                // The wait polls for up to 2 seconds for the element with id "app", ignoring
                // not-found errors, and then times out with WebDriverTimeoutException.
                wait.Until(drv => drv.FindElement(By.Id("app"))!=null);
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown, so callers still see the original exception.
                _logger.Error("WA打开失败："+ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Does nothing before Start, because _driver is still null.
        /// </summary>
        public void Quit()
        {
            if (_driver != null)
            {
                _driver.Quit();
            }
        }
        /// <summary>
        /// Closes only the current window and does not end the driver session.
        /// </summary>
        public void Close()
        {
            if (_driver != null)
            {
                _driver.Close();
            }
        }
    }
}
