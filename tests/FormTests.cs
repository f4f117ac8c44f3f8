/*
 * Drives the real forms against a fresh database. Each test deletes the file, opens and closes the
 * main form once, then seeds two links. Controls are found by name and filled, and Enter is
 * simulated by calling the protected OnKeyDown, which raises the KeyDown event that BaseForm
 * handles. Results are checked through the grid's bound items, the tab pages and the shared api.
 */
using CefSharp.WinForms;
using draveza.api.model;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace draveza.Tests
{
  public class FormTests
  {
    public FormTests()
    {
      // xUnit builds a new instance for each test, so every test starts from these same two rows.
      File.Delete(AppDomain.CurrentDomain.BaseDirectory + "draveza.db");
      ShowMain().Dispose();
      // The serial 2 row is saved first, so finding 中国政府网 (serial 1) first in the list shows that
      // rows are ordered by serial, not by insertion.
      BaseForm.api.DravezaUrlSave(new DravezaUrl() { serial = 2, name = "百度", jpm = "BD", url = "https://www.baidu.com" });
      BaseForm.api.DravezaUrlSave(new DravezaUrl() { serial = 1, name = "中国政府网", jpm = "ZGZFW", url = "https://www.gov.cn" });
    }

    private static T Find<T>(Form form, string name) where T : Control
    {
      // Find searches child controls recursively, and indexing [0] throws if no control has that
      // name.
      return (T) form.Controls.Find(name, true)[0];
    }

    private static Frm_Main ShowMain()
    {
      Frm_Main main = new Frm_Main();
      main.Show();
      return main;
    }

    private static string[] Rows(Frm_Main main)
    {
      return Find<DataGridView>(main, "uiDG_list").Rows.Cast<DataGridViewRow>().Select(row => ((DravezaUrl) row.DataBoundItem).name).ToArray();
    }

    private static string[] Query(Frm_Main main, string name, string url)
    {
      Find<TextBox>(main, "uiTBox_name").Text = name;
      Find<TextBox>(main, "uiTBox_url").Text = url;
      // OnKeyDown is protected, so it is invoked by reflection. It raises KeyDown, and the form's
      // handler runs the query just as a real Enter would.
      typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { new KeyEventArgs(Keys.Enter) });
      return Rows(main);
    }

    private static TabControl.TabPageCollection Tabs(Frm_Main main)
    {
      return Find<TabControl>(main, "uiTabControl_Main").TabPages;
    }

    [Fact]
    public void StartListsSavedLinksAndMakesATabPerLink()
    {
      using (Frm_Main main = ShowMain())
      {
        Assert.Equal(new[] { "中国政府网", "百度" }, Rows(main));
        Assert.False(Find<DataGridView>(main, "uiDG_list").Columns["id"].Visible);
        // The first tab is fixed, followed by one tab per link in list order.
        Assert.Equal(new[] { "业务导航", "中国政府网", "百度" }, Tabs(main).Cast<TabPage>().Select(page => page.Text));
        Assert.Equal("https://www.baidu.com", Tabs(main)[2].Controls.OfType<ChromiumWebBrowser>().Single().Text);
      }
    }

    [Fact]
    public void QueryNarrowsByNameJpmAndUrlAndLeavesNoStaleTab()
    {
      using (Frm_Main main = ShowMain())
      {
        ChromiumWebBrowser oldBrowser = Tabs(main)[2].Controls.OfType<ChromiumWebBrowser>().Single();
        Assert.Equal(new[] { "百度" }, Query(main, "百", ""));
        // Re-querying disposes the browser of the old tab.
        Assert.True(oldBrowser.IsDisposed);
        // "zgz" is upper-cased to "ZGZ", which is found in the initials "ZGZFW".
        Assert.Equal(new[] { "中国政府网" }, Query(main, "zgz", ""));
        Assert.Equal(new[] { "中国政府网" }, Query(main, "", "gov"));
        // Both filters must match, and no single row satisfies both.
        Assert.Empty(Query(main, "百", "gov"));
        // After four queries, the last of which listed no rows, there are still the three tabs
        // from the start.
        Assert.Equal(3, Tabs(main).Count);
      }
    }

    [Fact]
    public void DebugLinkOpensDevToolsOfSelectedTab()
    {
      using (Frm_Main main = ShowMain())
      {
        Find<TabControl>(main, "uiTabControl_Main").SelectedIndex = 2;
        // The debug item opens a window whose title holds the selected tab's address.
        Find<StatusStrip>(main, "statusStrip1").Items["tlbl_debug"].PerformClick();
        Assert.Contains(Application.OpenForms.Cast<Form>(), form => form.Text.Contains("https://www.baidu.com"));
      }
    }

    private static Frm_UrlUpdate Save(Frm_UrlUpdate dialog, string serial, string name, string url)
    {
      Find<TextBox>(dialog, "uiTBox_serial").Text = serial;
      Find<TextBox>(dialog, "uiTBox_name").Text = name;
      Find<TextBox>(dialog, "uiTBox_url").Text = url;
      Find<Button>(dialog, "uiBtn_Save").PerformClick();
      return dialog;
    }

    private static Frm_UrlUpdate ShowUpdate(int id)
    {
      Frm_UrlUpdate dialog = new Frm_UrlUpdate(id);
      dialog.Show();
      return dialog;
    }

    [Fact]
    public void AddingSavesLinkWithItsInitialsAndMainFindsIt()
    {
      // The dialog is shown modeless, so Save's DialogResult can be read right after the click.
      // The blank serial must be stored as 0.
      Assert.Equal(DialogResult.OK, Save(ShowUpdate(0), "", "淘宝网", "https://www.taobao.com").DialogResult);
      using (Frm_Main main = ShowMain())
      {
        // Lowercase "tbw" finds the new row only because Save stored initials derived from the
        // name.
        Assert.Equal(new[] { "淘宝网" }, Query(main, "tbw", ""));
        Assert.Equal(0, BaseForm.api.DravezaUrlGetList("淘宝网", "").Single().serial);
      }
    }

    [Fact]
    public void EditingShowsSavedValuesAndSavesChange()
    {
      int id = BaseForm.api.DravezaUrlGetList("百度", "").Single().id;
      Frm_UrlUpdate dialog = ShowUpdate(id);
      Assert.Equal(new[] { "2", "百度", "https://www.baidu.com" }, new[] { "uiTBox_serial", "uiTBox_name", "uiTBox_url" }.Select(name => Find<TextBox>(dialog, name).Text));
      Save(dialog, "3", "百度搜索", "https://www.baidu.com/s");
      DravezaUrl saved = BaseForm.api.DravezaUrlGet(id);
      Assert.Equal(new object[] { 3, "百度搜索", "BDSS", "https://www.baidu.com/s" }, new object[] { saved.serial, saved.name, saved.jpm, saved.url });
      // Still two rows, so saving with an existing id updated that row rather than inserting a new
      // one.
      Assert.Equal(2, BaseForm.api.DravezaUrlGetList("", "").Count);
    }
  }
}
