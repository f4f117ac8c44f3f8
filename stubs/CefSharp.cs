// Plain stand-in for CefSharp (the Chromium renderer), which is not rebuilt here: a browser
// is a control that shows its address, and its developer tools a window about that browser.
using System.Collections.Generic;
using System.Windows.Forms;

namespace CefSharp
{
  public enum CefState
  {
    Enabled,
  }

  public class BrowserSettings
  {
    public CefState FileAccessFromFileUrls { get; set; }

    public CefState UniversalAccessFromFileUrls { get; set; }
  }

  public class CefSettingsBase
  {
    public string Locale { get; set; }

    public string CachePath { get; set; }

    public Dictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
  }

  public class CefSettings : CefSettingsBase
  {
  }

  public static class Cef
  {
    public static bool IsInitialized { get; private set; }

    public static bool Initialize(CefSettingsBase settings)
    {
      IsInitialized = true;
      return true;
    }

    public static void GetGlobalCookieManager()
    {
    }
  }
}

namespace CefSharp.WinForms
{
  /// <summary>
  /// Here the browser is a Label that shows its address as text, unlike CefSharp, which renders the
  /// page with Chromium.
  /// </summary>
  public class ChromiumWebBrowser : Label
  {
    public ChromiumWebBrowser(string address)
    {
      this.Text = address;
    }

    public BrowserSettings BrowserSettings { get; set; }

    /// <summary>
    /// This stub opens a plain form listing the address and settings, unlike CefSharp, which opens
    /// Chromium's developer tools.
    /// </summary>
    public void ShowDevTools()
    {
      Form form = new Form() { Text = "DevTools - " + this.Text };
      form.Controls.Add(new Label()
      {
        Dock = DockStyle.Fill,
        Text = "地址: " + this.Text + "\nFileAccessFromFileUrls: " + this.BrowserSettings.FileAccessFromFileUrls + "\nUniversalAccessFromFileUrls: " + this.BrowserSettings.UniversalAccessFromFileUrls
      });
      form.Show(this.FindForm());
    }
  }
}
