// Stand-in for Internet Explorer's engine behind System.Windows.Forms.WebBrowser, which does not run
// off Windows. Built into PBrowser only off Windows. It keeps the back and forward history, raises
// the browser's events and paints the current address as plain text; it loads and renders no page.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows.Forms;

namespace PBrowser
{
    public class WebBrowser : Control
    {
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;
        public event WebBrowserProgressChangedEventHandler ProgressChanged;

        private readonly List<Uri> _history = new List<Uri>();
        private int _current = -1;
        private readonly Timer _loading = new Timer { Interval = 200 };

        public WebBrowser()
        {
            ActiveXInstance = new WebBrowserActiveX();
            _loading.Tick += OnLoaded;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public object ActiveXInstance { get; private set; }
        public bool AllowWebBrowserDrop { get; set; }
        public bool IsWebBrowserContextMenuEnabled { get; set; }
        public bool IsBusy { get; private set; }
        public string StatusText { get; private set; }
        public Uri Url
        {
            get { return _current < 0 ? null : _history[_current]; }
        }

        /// <summary>
        /// No page is rendered, so there is no document.
        /// </summary>
        public HtmlDocument Document
        {
            get { return null; }
        }

        public bool CanGoBack
        {
            get { return _current > 0; }
        }

        public bool CanGoForward
        {
            get { return _current < _history.Count - 1; }
        }

        /// <summary>
        /// An address without a scheme is taken as http, as Internet Explorer does. A new address
        /// drops the forward history.
        /// </summary>
        public void Navigate(string urlString)
        {
            Uri url;
            if (!Uri.TryCreate(urlString, UriKind.Absolute, out url))
                url = new Uri("http://" + urlString);

            _history.RemoveRange(_current + 1, _history.Count - _current - 1);
            _history.Add(url);
            _current = _history.Count - 1;
            Load();
        }

        public bool GoBack()
        {
            if (!CanGoBack)
                return false;

            --_current;
            Load();
            return true;
        }

        public bool GoForward()
        {
            if (!CanGoForward)
                return false;

            ++_current;
            Load();
            return true;
        }

        public override void Refresh()
        {
            if (Url != null)
                Load();

            base.Refresh();
        }

        public void Stop()
        {
            _loading.Stop();
            IsBusy = false;
            StatusText = "Stopped";
        }

        /// <summary>
        /// The load completes on the next tick of the loading timer, unless Stop comes first.
        /// </summary>
        private void Load()
        {
            IsBusy = true;
            StatusText = "Opening " + Url.AbsoluteUri;
            _loading.Stop();
            _loading.Start();
            Invalidate();

            if (ProgressChanged != null)
                ProgressChanged(this, new WebBrowserProgressChangedEventArgs(1, 100));
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            _loading.Stop();
            IsBusy = false;
            StatusText = "Done";

            if (ProgressChanged != null)
                ProgressChanged(this, new WebBrowserProgressChangedEventArgs(100, 100));
            if (DocumentCompleted != null)
                DocumentCompleted(this, new WebBrowserDocumentCompletedEventArgs(Url));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Url != null)
                TextRenderer.DrawText(e.Graphics, Url.AbsoluteUri, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _loading.Dispose();

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The browser's ActiveX object as BrowserControl's dynamic code sees it: it keeps whatever is
    /// assigned to a member, such as the NewWindow handler.
    /// </summary>
    public class WebBrowserActiveX : DynamicObject
    {
        private readonly Dictionary<string, object> _members = new Dictionary<string, object>();

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            _members.TryGetValue(binder.Name, out result);
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            _members[binder.Name] = value;
            return true;
        }

        /// <summary>
        /// Opens a pop-up as a page would: hands the URL to the NewWindow handler and returns
        /// whether the handler processed it, which keeps the browser from opening its own window.
        /// </summary>
        public bool OpenNewWindow(string url)
        {
            object handler;
            if (!_members.TryGetValue("NewWindow", out handler) || handler == null)
                return false;

            // url, flags, targetFrameName, ref postData, headers, ref processed
            var args = new object[] { url, 0, null, null, null, false };
            ((Delegate)handler).DynamicInvoke(args);
            return (bool)args[5];
        }
    }
}
