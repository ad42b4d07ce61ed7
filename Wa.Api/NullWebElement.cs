/*
 * A WebElement whose Text and GetAttribute return empty strings and whose Displayed returns false,
 * with no call to the browser.
 */
using OpenQA.Selenium;

namespace Wa.Api
{
    public class NullWebElement : WebElement
    {
        /// <summary>
        /// The cast throws InvalidCastException if the driver passed in is not a WebDriver.
        /// </summary>
        public NullWebElement(IWebDriver parentDriver, string id) : base((WebDriver)parentDriver, id)
        {
        }
        public override string Text { get { return ""; } }
        public override bool Displayed { get { return false; } }
        public override string GetAttribute(string attributeName)
        {
            return "";
        }
    }
}
