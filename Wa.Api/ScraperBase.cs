/*
 * Opens a Chrome session through Selenium that keeps a persistent profile folder. The constructor
 * prepares the driver service and the options once. Start then creates the browser, loads a URL
 * and waits for the app element. Quit or Close ends the session.
 */
using System;
using System.Linq;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using log4net;
using Newtonsoft.Json.Linq;

namespace Wa.Api
{
    public class ScraperBase
    {
        private WebDriver _driver;
        public WebDriver Driver { get { return _driver; } set { _driver = value; } }
        readonly ILog _logger = LogManager.GetLogger(typeof(ScraperBase));
        private ChromeDriverService _driverService;
        private ChromeOptions _options;
        public ScraperBase()
        {
            _driverService = ChromeDriverService.CreateDefaultService();
            _driverService.HideCommandPromptWindow = true;

            _options = new ChromeOptions();
            _options.AddExcludedArgument("enable-automation");
            _options.AddArgument("--log-level=3");
            //创建临时文件夹，保存这些文件
            string temp = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "history");
            if (!System.IO.Directory.Exists(temp))
            {
                System.IO.Directory.CreateDirectory(temp);
            }
            _options.AddArgument("--user-data-dir=" + temp);

            //设置是否显示“受控制浏览器”
            _options.AddAdditionalOption("useAutomationExtension", false);
        }

        /// <summary>
        /// Each call creates a new ChromeDriver and overwrites _driver, so a browser from an
        /// earlier call is no longer reachable through Quit.
        /// </summary>
        public void Start(string url, System.Threading.CancellationToken token = new System.Threading.CancellationToken())
        {
            _driver = new ChromeDriver(_driverService, _options);

            // A default token can never be cancelled, so this registration does nothing unless the
            // caller passes a real token.
            token.Register(Quit);
            try
            {
                _driver.Navigate().GoToUrl(url);

                // WebDriverWait ignores NotFoundException by default, so it polls for up to 2
                // seconds and then throws WebDriverTimeoutException, which the catch logs and
                // rethrows.
                var wait = new WebDriverWait(_driver, new TimeSpan(0, 0, 2));
                wait.Until(drv => drv.FindElement(By.Id("app")) != null);
            }
            catch (Exception ex)
            {
                _logger.Error("WA打开失败：" + ex.Message);
                // When the error text contains this phrase, the exception is replaced by one that
                // suggests changing the proxy.
                if (ex.Message.Contains("付款"))
                {
                    throw new Exception("WA打开超时，请尝试更换代理");
                }
                throw ex;
            }
            // Cancellation that arrives during loading is checked here: the browser is shut down
            // and OperationCanceledException is raised.
            if (token.IsCancellationRequested)
            {
                Quit();
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Before Start, _driver is null and the call does nothing.
        /// </summary>
        public void Quit()
        {
            if (_driver != null)
            {
                _driver.Quit();
            }
        }
        /// <summary>
        /// Close shuts only the current window, while Quit ends the driver session as well.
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
