using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PBrowser;
using PBrowser.Properties;
using Xunit;

namespace Tests
{
    public class BrowserTests
    {
        private static Settings Setup(string url = "http://example.org/start")
        {
            return new Settings
            {
                Url = url,
                Title = "PB {0}",
                Location = Rectangle.Empty,
                ShowTitleBar = true,
                ShowControlBar = true,
                ShowAddressBar = true,
                ShowNavigationBar = true,
                NewWindowIsNewTab = true
            };
        }

        private static MainWindow Open(Settings setup)
        {
            var window = new MainWindow(setup);
            window.Show();
            Ui.Until(() => !Engine(Browser(window)).IsBusy);
            return window;
        }

        private static TabControl Tabs(MainWindow window)
        {
            return Ui.Field<TabControl>(window, "tabControl1");
        }

        private static BrowserControl Browser(MainWindow window)
        {
            return (BrowserControl)Tabs(window).SelectedTab.Controls[0];
        }

        private static PBrowser.WebBrowser Engine(BrowserControl browser)
        {
            return Ui.Field<PBrowser.WebBrowser>(browser, "wbBrowser");
        }

        private static void Click(Control owner, string button)
        {
            Ui.Field<Button>(owner, button).PerformClick();
        }

        private static bool OpenPopup(MainWindow window, string url)
        {
            return ((WebBrowserActiveX)Engine(Browser(window)).ActiveXInstance).OpenNewWindow(url);
        }

        [Fact]
        public void LoadsTranslations()
        {
            var texts = Languages.Load(Ui.TranslationsFile).AppTextTranslations.Single();

            Assert.Equal("en", texts.Language);
            Assert.All(typeof(AppTexts).GetProperties(), property => Assert.False(string.IsNullOrEmpty((string)property.GetValue(texts))));
        }

        [Fact]
        public void StartOpensOneTabOnUrl()
        {
            Ui.Run(() =>
            {
                var setup = Setup();
                setup.Location = new Rectangle(10, 20, 640, 480);

                using (var window = new MainWindow(setup))
                {
                    window.Show();
                    Assert.Equal(1, Tabs(window).TabCount);
                    Assert.Equal("http://example.org", Tabs(window).TabPages[0].Text);
                    Assert.Equal("http://example.org/start", Engine(Browser(window)).Url.AbsoluteUri);
                    Assert.Equal("PB http://example.org/start", window.Text);
                    Assert.Equal(new Rectangle(10, 20, 640, 480), window.Bounds);
                }
            });
        }

        [Fact]
        public void TitleFallsBackToAssemblyTitleOrHides()
        {
            Ui.Run(() =>
            {
                var setup = Setup();
                setup.Title = "";

                using (var window = new MainWindow(setup))
                    Assert.Equal("PBrowser", window.Text);

                setup.ShowTitleBar = false;

                using (var window = new MainWindow(setup))
                    Assert.Equal("", window.Text);
            });
        }

        [Fact]
        public void AddressBarNavigates()
        {
            Ui.Run(() =>
            {
                using (var window = Open(Setup()))
                {
                    var browser = Browser(window);
                    var address = Ui.Field<AddressBar>(browser, "addressBar1");

                    address.Address = "example.org/next";
                    Click(address, "btnGo");

                    Assert.Equal("Navigating to example.org/next...", Ui.Field<Label>(browser, "lblStatus").Text);
                    Assert.True(Ui.Until(() => address.Address == "http://example.org/next"));
                    Assert.Equal("http://example.org/next", Engine(browser).Url.AbsoluteUri);
                }
            });
        }

        [Fact]
        public void NavigationBarReachesBrowser()
        {
            Ui.Run(() =>
            {
                using (var window = Open(Setup("http://example.org/a")))
                {
                    var browser = Browser(window);
                    var engine = Engine(browser);
                    var bar = Ui.Field<NavigationBar>(browser, "navigationBar1");

                    browser.Navigate("http://example.org/b");
                    Assert.True(Ui.Until(() => bar.CanGoBack && !engine.IsBusy));
                    Assert.False(bar.CanGoForward);

                    Click(bar, "btnBack");
                    Assert.Equal("http://example.org/a", engine.Url.AbsoluteUri);
                    Assert.True(Ui.Until(() => bar.CanGoForward && !bar.CanGoBack));

                    Click(bar, "btnForward");
                    Assert.Equal("http://example.org/b", engine.Url.AbsoluteUri);
                    Assert.True(Ui.Until(() => !engine.IsBusy));

                    Click(bar, "btnReload");
                    Assert.True(engine.IsBusy);
                    Assert.True(Ui.Until(() => bar.CanStop));

                    Click(bar, "btnStop");
                    Assert.False(engine.IsBusy);
                    Assert.True(Ui.Until(() => !bar.CanStop));
                }
            });
        }

        [Fact]
        public void PopupOpensTab()
        {
            Ui.Run(() =>
            {
                using (var window = Open(Setup()))
                {
                    Assert.True(OpenPopup(window, "http://example.com/popup"));

                    var tabs = Tabs(window);
                    Assert.Equal(2, tabs.TabCount);
                    Assert.Equal("http://example.com", tabs.SelectedTab.Text);
                    Assert.Equal(TabAppearance.Normal, tabs.Appearance);
                    Assert.All(tabs.TabPages.Cast<TabPage>(), page => Assert.True((bool)typeof(BrowserControl).GetProperty("CustomCloseButton").GetValue(page.Controls[0])));
                }
            });
        }

        [Fact]
        public void PopupOpensWindow()
        {
            Ui.Run(() =>
            {
                var setup = Setup();
                setup.NewWindowIsNewTab = false;

                using (var window = Open(setup))
                {
                    Assert.True(OpenPopup(window, "http://example.com/popup"));

                    using (var popup = Application.OpenForms.OfType<MainWindow>().Single(form => form != window))
                    {
                        Assert.Equal(1, Tabs(window).TabCount);
                        Assert.Equal("http://example.com/popup", Engine(Browser(popup)).Url.AbsoluteUri);
                    }
                }
            });
        }

        [Fact]
        public void CloseButtonClosesTabThenWindow()
        {
            Ui.Run(() =>
            {
                var setup = Setup();
                setup.ShowControlBar = false;
                Action<MainWindow> clickClose = window =>
                {
                    Assert.True(Ui.Until(() => Ui.Field<Button>(Browser(window), "btnClose").Visible));
                    Click(Browser(window), "btnClose");
                };

                using (var window = Open(setup))
                {
                    OpenPopup(window, "http://example.com/popup");

                    clickClose(window);
                    Assert.Equal("http://example.org", Tabs(window).TabPages.Cast<TabPage>().Single().Text);

                    clickClose(window);
                    Assert.True(window.IsDisposed);
                }

                setup.NewWindowIsNewTab = false;

                using (var window = Open(setup))
                {
                    clickClose(window);
                    Assert.True(window.IsDisposed);
                }
            });
        }

        [Fact]
        public void SystemMenuAboutOpensAboutScreen()
        {
            Ui.Run(() =>
            {
                using (var window = Open(Setup()))
                using (var closer = new Timer { Interval = 100 })
                {
                    string title = null;
                    closer.Tick += (sender, e) =>
                    {
                        var about = Application.OpenForms.OfType<AboutScreen>().FirstOrDefault();
                        if (about != null)
                        {
                            title = about.Text;
                            about.Close();
                        }
                    };
                    closer.Start();

                    var message = Message.Create(window.Handle, 0x112, new IntPtr(256), IntPtr.Zero);
                    typeof(MainWindow).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { message });

                    Assert.Equal("About PBrowser", title);
                }
            });
        }

        [Fact]
        public void HiddenBarsMoveBrowserUpOnce()
        {
            Ui.Run(() =>
            {
                var setup = Setup();
                setup.ShowAddressBar = false;
                setup.ShowNavigationBar = false;

                using (var window = Open(setup))
                {
                    var browser = Browser(window);
                    var engine = Engine(browser);
                    var button = Ui.Field<Button>(browser, "btnClose");

                    Assert.True(Ui.Until(() => engine.Top == 0));
                    var height = engine.Height;
                    Ui.Until(() => false, 0.5);
                    Assert.Equal(height, engine.Height);
                    Assert.Equal(new Point(engine.Right - button.Width, engine.Top), button.Location);
                }
            });
        }
    }
}
