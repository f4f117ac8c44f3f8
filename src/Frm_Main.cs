/*
 * Main window that keeps a database table of named links, shows them in a grid filtered by the
 * name and address boxes, and opens each stored link in its own embedded Chromium tab. InitForm
 * creates the table, prepares the grid and wires its button column, then starts GetJPM on a
 * background task. QueryData fills the grid and then calls ToMenu. ToMenu rebuilds every browser
 * tab and records each browser in chromes under its link name. The debug label uses that map to
 * open developer tools for the selected tab.
 */
using draveza.api.model;
using CefSharp;
using CefSharp.WinForms;
using draveza.UC;
using Sunny.UI;
using SqlSugar;
using System;
using ToolGood.Words;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;
using System.Threading.Tasks;

namespace draveza
{
  public class Frm_Main : BaseForm
  {
    private IContainer components = null;
    private StatusStrip statusStrip1;
    private UIStyleManager uiStyleManager_main;
    private UITabControl uiTabControl_Main;
    private TabPage tPge_index;
    private GroupBox groupBox1;
    private UITextBox uiTBox_url;
    private UILabel uiLabel2;
    private UITextBox uiTBox_name;
    private UILabel uiLabel1;
    private GroupBox groupBox2;
    private UIDataGridView uiDG_list;
    private UIButton uiBtn_Add;
    private ToolStripStatusLabel tlbl_debug;

    public ChromiumWebBrowser chromBrowser { get; set; }

    /// <summary>
    /// Keyed by link name, which is also the tab text, so lookups from a selected tab work only
    /// while names stay unique.
    /// </summary>
    public Dictionary<string, ChromiumWebBrowser> chromes { get; set; } = new Dictionary<string, ChromiumWebBrowser>();

    public Frm_Main()
    {
      this.InitializeComponent();
    }

    protected override void Form_KeyDown(object sender, KeyEventArgs e)
    {
      base.Form_KeyDown(sender, e);
      // Only F1 opens the add dialog. Every other key stops after the base handling.
      if (e.KeyCode != Keys.F1)
        return;
      this.DravezaUrlAdd();
    }

    public override void Form_Closing(object sender, FormClosingEventArgs e)
    {
      base.Form_Closing(sender, e);
      // A confirmed answer lets the close go ahead. Any other answer sets Cancel and keeps the
      // form open.
      if (this.ShowAskDialog("您真的要退出系统吗？", true))
        return;
      e.Cancel = true;
    }

    public override void InitForm()
    {
      base.InitForm();
      this.InitDB();
      BaseForm.InitDataGridView(this.uiDG_list);
      this.uiDG_list.CellContentClick += new DataGridViewCellEventHandler(this.UiDG_list_CellContentClick);
      // Runs off the UI thread, so the form finishes loading without waiting for it.
      Task.Run(() => this.GetJPM(""));
    }

    private void InitDB()
    {
      BaseForm.api.db.CodeFirst.InitTables<DravezaUrl>();
    }

    public void InitializeChromium()
    {
      try
      {
        // Cache files go in a "cache" folder beside the executable.
        CefSettings cefSettings = new CefSettings(){ 
          Locale = "zh-CN",
          CachePath = AppDomain.CurrentDomain.BaseDirectory + "cache"
        };
        cefSettings.CefCommandLineArgs.Add("disable-application-cache", "0");
        cefSettings.CefCommandLineArgs.Add("disable-session-storage", "0");
        cefSettings.CefCommandLineArgs.Add("disable-gpu", "0");
        cefSettings.CefCommandLineArgs.Add("enable-media-stream", "1");
        // Chromium must be initialized before any ChromiumWebBrowser is created. ToMenu checks
        // IsInitialized and calls this method just before it builds a browser.
        Cef.Initialize(cefSettings);
        Cef.GetGlobalCookieManager();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }

    private void UiDG_list_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      this.dgCellContentAction<DravezaUrl>(sender, e, (dg, item, name) =>
      {
        // Only the "btn_Details" column reacts. It opens the edit dialog for that row's id, then
        // calls Frm_QueryData.
        if (name != "btn_Details")
          return;
        this.ShowWindow(this, new Frm_UrlUpdate(item.id));
        this.Frm_QueryData();
      });
    }

    protected override void QueryData()
    {
      base.QueryData();
      string name = this.uiTBox_name.Text.Trim();
      string url = this.uiTBox_url.Text.Trim();
      // Both filters are trimmed first, so text that is only spaces is passed on as an empty
      // string.
      List<DravezaUrl> list = BaseForm.api.DravezaUrlGetList(name, url);
      this.SetDGColumnAttr<DravezaUrl>(this.uiDG_list, list, this.ColumnAttrs());
      // Tabs are rebuilt after every query. ToMenu reads the list with empty filters, so the
      // search boxes do not affect which tabs appear.
      this.ToMenu();
    }

    public override List<ColumnAttr> ColumnAttrs()
    {
      List<ColumnAttr> list = new List<ColumnAttr>();
      list.Add(new ColumnAttr("btn_Details", "…", 45, ColumnType.Button));
      list.Add(new ColumnAttr("id", "编号", 85, DataGridViewContentAlignment.MiddleCenter, false, true));
      list.Add(new ColumnAttr("serial", "序号", 65, DataGridViewContentAlignment.MiddleCenter, true, true));
      list.Add(new ColumnAttr("name", "名称", 250, DataGridViewContentAlignment.MiddleLeft, true, true));
      list.Add(new ColumnAttr("jpm", "简拼码", 200, DataGridViewContentAlignment.MiddleCenter, true, true));
      list.Add(new ColumnAttr("url", "链接地址", 500, DataGridViewContentAlignment.MiddleLeft, true, true));
      return list;
    }

    private void DravezaUrlAdd()
    {
      // An id of 0 opens the same dialog used for editing, here to create a new link.
      this.ShowWindow(this, new Frm_UrlUpdate(0));
      this.Frm_QueryData();
    }

    public void ToMenu()
    {
      try
      {
        this.chromes.Clear();
        // Disposing the tab pages disposes the browsers they hold, so the old map is only dropped,
        // not used to release them.
        this.chromes = new Dictionary<string, ChromiumWebBrowser>();
        List<DravezaUrl> list = BaseForm.api.DravezaUrlGetList("", "");
        // Iterates over a copy, because removing pages from TabPages while enumerating it directly
        // would break the loop.
        foreach (TabPage tabPage in new System.Collections.ArrayList(this.uiTabControl_Main.TabPages))
        {
          // The index page holding the grid is the only tab kept.
          if (tabPage.Name != "tPge_index")
          {
            this.uiTabControl_Main.TabPages.Remove(tabPage);
            tabPage.Dispose();
          }
        }
        foreach (DravezaUrl dravezaUrl in list)
        {
          TabPage tabPage = new TabPage();
          // The tab's Name comes from the id, but its Text and its chromes key come from the link
          // name.
          tabPage.Name = dravezaUrl.id.ToString();
          tabPage.Text = dravezaUrl.name;
          if (!Cef.IsInitialized)
            this.InitializeChromium();
          ChromiumWebBrowser chromBrowser = new ChromiumWebBrowser(dravezaUrl.url);
          BrowserSettings browserSettings = new BrowserSettings();
          browserSettings.FileAccessFromFileUrls = CefState.Enabled;
          browserSettings.UniversalAccessFromFileUrls = CefState.Enabled;
          chromBrowser.BrowserSettings = browserSettings;
          tabPage.Controls.Add(chromBrowser);
          chromBrowser.Dock = DockStyle.Fill;
          this.uiTabControl_Main.TabPages.Add(tabPage);
          // If two links share a name, Add throws. The catch below reports it, and no tabs are
          // created for the links after it.
          this.chromes.Add(dravezaUrl.name, chromBrowser);
        }
      }
      catch (Exception ex)
      {
        this.ShowErrorInfo("生成菜单发生error：" + ex.Message, "错误");
      }
    }

    private void uiTBox_name_TextChanged(object sender, EventArgs e)
    {
    }

    private void uiTBox_url_TextChanged(object sender, EventArgs e)
    {
    }

    private void uiBtn_toMenu_Click(object sender, EventArgs e)
    {
      this.ToMenu();
    }

    private void uiBtn_Add_Click(object sender, EventArgs e)
    {
      this.DravezaUrlAdd();
    }

    private void tlbl_debug_Click(object sender, EventArgs e)
    {
      try
      {
        string text = this.uiTabControl_Main.SelectedTab.Text;
        // The index tab and any tab whose name is not in the map do nothing.
        if (!this.chromes.ContainsKey(text))
          return;
        this.chromes[text].ShowDevTools();
      }
      catch (Exception ex)
      {
        this.ShowErrorInfo("打开调试代码error:" + ex.Message, "错误");
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      DataGridViewCellStyle gridViewCellStyle1 = new DataGridViewCellStyle();
      DataGridViewCellStyle gridViewCellStyle2 = new DataGridViewCellStyle();
      DataGridViewCellStyle gridViewCellStyle3 = new DataGridViewCellStyle();
      DataGridViewCellStyle gridViewCellStyle4 = new DataGridViewCellStyle();
      DataGridViewCellStyle gridViewCellStyle5 = new DataGridViewCellStyle();
      this.statusStrip1 = new StatusStrip();
      this.uiStyleManager_main = new UIStyleManager(this.components);
      this.uiTabControl_Main = new UITabControl();
      this.tPge_index = new TabPage();
      this.groupBox2 = new GroupBox();
      this.uiDG_list = new UIDataGridView();
      this.groupBox1 = new GroupBox();
      this.uiBtn_Add = new UIButton();
      this.uiTBox_url = new UITextBox();
      this.uiLabel2 = new UILabel();
      this.uiTBox_name = new UITextBox();
      this.uiLabel1 = new UILabel();
      this.tlbl_debug = new ToolStripStatusLabel();
      this.statusStrip1.SuspendLayout();
      this.uiTabControl_Main.SuspendLayout();
      this.tPge_index.SuspendLayout();
      this.groupBox2.SuspendLayout();
      ((ISupportInitialize) this.uiDG_list).BeginInit();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.tlbl_debug });
      this.statusStrip1.Location = new System.Drawing.Point(0, 633);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(1030, 22);
      this.statusStrip1.TabIndex = 0;
      this.statusStrip1.Text = "statusStrip1";
      this.uiTabControl_Main.Controls.Add(this.tPge_index);
      this.uiTabControl_Main.Dock = DockStyle.Fill;
      this.uiTabControl_Main.DrawMode = TabDrawMode.OwnerDrawFixed;
      this.uiTabControl_Main.Font = new System.Drawing.Font("微软雅黑", 9f);
      this.uiTabControl_Main.ItemSize = new System.Drawing.Size(150, 40);
      this.uiTabControl_Main.Location = new System.Drawing.Point(0, 35);
      this.uiTabControl_Main.MainPage = "";
      this.uiTabControl_Main.Margin = new Padding(3, 2, 3, 2);
      this.uiTabControl_Main.MenuStyle = UIMenuStyle.Custom;
      this.uiTabControl_Main.Name = "uiTabControl_Main";
      this.uiTabControl_Main.SelectedIndex = 0;
      this.uiTabControl_Main.Size = new System.Drawing.Size(1030, 598);
      this.uiTabControl_Main.SizeMode = TabSizeMode.Fixed;
      this.uiTabControl_Main.TabBackColor = System.Drawing.Color.White;
      this.uiTabControl_Main.TabIndex = 1;
      this.uiTabControl_Main.TabSelectedColor = System.Drawing.Color.White;
      this.uiTabControl_Main.TabUnSelectedForeColor = System.Drawing.Color.Navy;
      this.tPge_index.Controls.Add(this.groupBox2);
      this.tPge_index.Controls.Add(this.groupBox1);
      this.tPge_index.Location = new System.Drawing.Point(0, 40);
      this.tPge_index.Margin = new Padding(0);
      this.tPge_index.Name = "tPge_index";
      this.tPge_index.Size = new System.Drawing.Size(1030, 558);
      this.tPge_index.TabIndex = 0;
      this.tPge_index.Text = "业务导航";
      this.tPge_index.UseVisualStyleBackColor = true;
      this.groupBox2.Controls.Add(this.uiDG_list);
      this.groupBox2.Dock = DockStyle.Fill;
      this.groupBox2.Location = new System.Drawing.Point(0, 153);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(1030, 405);
      this.groupBox2.TabIndex = 1;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "列表";
      gridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(235, 243, 255);
      this.uiDG_list.AlternatingRowsDefaultCellStyle = gridViewCellStyle1;
      this.uiDG_list.BackgroundColor = System.Drawing.Color.White;
      this.uiDG_list.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
      gridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
      gridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(80, 160, 255);
      gridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 12f);
      gridViewCellStyle2.ForeColor = System.Drawing.Color.White;
      gridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(80, 160, 255);
      gridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      gridViewCellStyle2.WrapMode = DataGridViewTriState.True;
      this.uiDG_list.ColumnHeadersDefaultCellStyle = gridViewCellStyle2;
      this.uiDG_list.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      gridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
      gridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
      gridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 12f);
      gridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
      gridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(155, 200, 255);
      gridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
      gridViewCellStyle3.WrapMode = DataGridViewTriState.False;
      this.uiDG_list.DefaultCellStyle = gridViewCellStyle3;
      this.uiDG_list.Dock = DockStyle.Fill;
      this.uiDG_list.EnableHeadersVisualStyles = false;
      this.uiDG_list.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiDG_list.GridColor = System.Drawing.Color.FromArgb(80, 160, 255);
      this.uiDG_list.Location = new System.Drawing.Point(3, 19);
      this.uiDG_list.Name = "uiDG_list";
      gridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
      gridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(235, 243, 255);
      gridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 12f);
      gridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
      gridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(80, 160, 255);
      gridViewCellStyle4.SelectionForeColor = System.Drawing.Color.White;
      gridViewCellStyle4.WrapMode = DataGridViewTriState.True;
      this.uiDG_list.RowHeadersDefaultCellStyle = gridViewCellStyle4;
      gridViewCellStyle5.BackColor = System.Drawing.Color.White;
      this.uiDG_list.RowsDefaultCellStyle = gridViewCellStyle5;
      this.uiDG_list.RowTemplate.Height = 23;
      this.uiDG_list.SelectedIndex = -1;
      this.uiDG_list.ShowGridLine = true;
      this.uiDG_list.Size = new System.Drawing.Size(1024, 383);
      this.uiDG_list.TabIndex = 0;
      this.groupBox1.Controls.Add(this.uiBtn_Add);
      this.groupBox1.Controls.Add(this.uiTBox_url);
      this.groupBox1.Controls.Add(this.uiLabel2);
      this.groupBox1.Controls.Add(this.uiTBox_name);
      this.groupBox1.Controls.Add(this.uiLabel1);
      this.groupBox1.Dock = DockStyle.Top;
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(1030, 153);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.uiBtn_Add.Cursor = Cursors.Hand;
      this.uiBtn_Add.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiBtn_Add.Location = new System.Drawing.Point(8, 98);
      this.uiBtn_Add.MinimumSize = new System.Drawing.Size(1, 1);
      this.uiBtn_Add.Name = "uiBtn_Add";
      this.uiBtn_Add.Size = new System.Drawing.Size(134, 35);
      this.uiBtn_Add.TabIndex = 3;
      this.uiBtn_Add.Text = "添加链接(F1)";
      this.uiBtn_Add.Click += new EventHandler(this.uiBtn_Add_Click);
      this.uiTBox_url.ButtonSymbol = 61761;
      this.uiTBox_url.Cursor = Cursors.IBeam;
      this.uiTBox_url.FillColor = System.Drawing.Color.White;
      this.uiTBox_url.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiTBox_url.Location = new System.Drawing.Point(113, 58);
      this.uiTBox_url.Margin = new Padding(4, 5, 4, 5);
      this.uiTBox_url.Maximum = 2147483647.0;
      this.uiTBox_url.Minimum = -2147483648.0;
      this.uiTBox_url.MinimumSize = new System.Drawing.Size(1, 1);
      this.uiTBox_url.Name = "uiTBox_url";
      this.uiTBox_url.Size = new System.Drawing.Size(150, 29);
      this.uiTBox_url.TabIndex = 1;
      this.uiTBox_url.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      this.uiTBox_url.TextChanged += new EventHandler(this.uiTBox_url_TextChanged);
      this.uiLabel2.AutoSize = true;
      this.uiLabel2.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiLabel2.Location = new System.Drawing.Point(64, 62);
      this.uiLabel2.Name = "uiLabel2";
      this.uiLabel2.Size = new System.Drawing.Size(42, 21);
      this.uiLabel2.Style = UIStyle.Custom;
      this.uiLabel2.TabIndex = 0;
      this.uiLabel2.Text = "地址";
      this.uiLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.uiTBox_name.ButtonSymbol = 61761;
      this.uiTBox_name.Cursor = Cursors.IBeam;
      this.uiTBox_name.FillColor = System.Drawing.Color.White;
      this.uiTBox_name.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiTBox_name.Location = new System.Drawing.Point(113, 19);
      this.uiTBox_name.Margin = new Padding(4, 5, 4, 5);
      this.uiTBox_name.Maximum = 2147483647.0;
      this.uiTBox_name.Minimum = -2147483648.0;
      this.uiTBox_name.MinimumSize = new System.Drawing.Size(1, 1);
      this.uiTBox_name.Name = "uiTBox_name";
      this.uiTBox_name.Size = new System.Drawing.Size(150, 29);
      this.uiTBox_name.TabIndex = 1;
      this.uiTBox_name.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      this.uiTBox_name.TextChanged += new EventHandler(this.uiTBox_name_TextChanged);
      this.uiLabel1.AutoSize = true;
      this.uiLabel1.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiLabel1.Location = new System.Drawing.Point(9, 23);
      this.uiLabel1.Name = "uiLabel1";
      this.uiLabel1.Size = new System.Drawing.Size(97, 21);
      this.uiLabel1.Style = UIStyle.Custom;
      this.uiLabel1.TabIndex = 0;
      this.uiLabel1.Text = "名称/简拼码";
      this.uiLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.tlbl_debug.IsLink = true;
      this.tlbl_debug.Name = "tlbl_debug";
      this.tlbl_debug.Size = new System.Drawing.Size(56, 17);
      this.tlbl_debug.Text = "调试代码";
      this.tlbl_debug.Click += new EventHandler(this.tlbl_debug_Click);
      this.AutoScaleDimensions = new System.Drawing.SizeF(10f, 21f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1030, 655);
      this.Controls.Add(this.uiTabControl_Main);
      this.Controls.Add(this.statusStrip1);
      this.Margin = new Padding(3, 2, 3, 2);
      this.Name = "Frm_Main";
      this.Text = "示例开发工具";
      this.WindowState = FormWindowState.Maximized;
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.uiTabControl_Main.ResumeLayout(false);
      this.tPge_index.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      ((ISupportInitialize) this.uiDG_list).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
