/*
 * Gives every form a shared frame: the constructor sets font and key preview, Load runs InitForm
 * then the guarded query, and Enter re-runs that query. Subclasses override InitForm, QueryData
 * and ColumnAttrs and all share the one static api. The helpers build grid columns, pass grid cell
 * clicks to a typed handler, show message boxes and turn names into pinyin initials.
 */
using draveza.api;
using draveza.UC;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ToolGood.Words;

namespace draveza
{
  public class BaseForm : Form
  {
    /// <summary>
    /// Static, so every form and the tests go through one client and one database file.
    /// </summary>
    public static DravezaApi api = new DravezaApi();

    public BaseForm()
    {
      this.Font = new System.Drawing.Font("微软雅黑", 12f);
      // With KeyPreview the form's KeyDown sees a key before the focused text box does, so Enter
      // in any filter box starts a query.
      this.KeyPreview = true;
      this.KeyDown += new KeyEventHandler(this.Form_KeyDown);
      this.FormClosing += new FormClosingEventHandler(this.Form_Closing);
      // Load fires after the subclass constructor has built its controls, so InitForm can fill
      // them before the first query reads them.
      this.Load += (sender, e) =>
      {
        this.InitForm();
        this.Frm_QueryData();
      };
    }

    protected virtual void Form_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Enter)
        return;
      this.Frm_QueryData();
    }

    public virtual void Form_Closing(object sender, FormClosingEventArgs e)
    {
    }

    public virtual void InitForm()
    {
    }

    protected virtual void QueryData()
    {
    }

    public virtual List<ColumnAttr> ColumnAttrs()
    {
      return new List<ColumnAttr>();
    }

    /// <summary>
    /// Load and Enter both come here, so an exception from a subclass query becomes an error box
    /// instead of leaving the event handler.
    /// </summary>
    public void Frm_QueryData()
    {
      try
      {
        this.QueryData();
      }
      catch (Exception ex)
      {
        this.ShowErrorInfo("查询数据发生error：" + ex.Message, "错误");
      }
    }

    public static void InitDataGridView(DataGridView dg)
    {
      dg.AutoGenerateColumns = false;
      dg.AllowUserToAddRows = false;
      dg.RowHeadersVisible = false;
      dg.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      dg.ReadOnly = true;
    }

    public void SetDGColumnAttr<T>(DataGridView dg, List<T> list, List<ColumnAttr> attrs)
    {
      // Columns are built only on the first call, and later calls just rebind the data. Repeated
      // queries therefore add no duplicate columns, and a changed attrs list is ignored.
      if (dg.Columns.Count == 0)
      {
        foreach (ColumnAttr attr in attrs)
        {
          DataGridViewColumn column = attr.type == ColumnType.Button
            ? (DataGridViewColumn) new DataGridViewButtonColumn() { Text = attr.headerText, UseColumnTextForButtonValue = true }
            : new DataGridViewTextBoxColumn() { DataPropertyName = attr.name };
          column.Name = attr.name;
          column.HeaderText = attr.headerText;
          column.Width = attr.width;
          column.DefaultCellStyle.Alignment = attr.alignment;
          column.Visible = attr.visible;
          column.ReadOnly = attr.readOnly;
          dg.Columns.Add(column);
        }
      }
      dg.DataSource = list;
    }

    public void dgCellContentAction<T>(object sender, DataGridViewCellEventArgs e, Action<DataGridView, T, string> action)
    {
      // A header click arrives with RowIndex -1 and has no bound item.
      if (e.RowIndex < 0)
        return;
      DataGridView dg = (DataGridView) sender;
      action(dg, (T) dg.Rows[e.RowIndex].DataBoundItem, dg.Columns[e.ColumnIndex].Name);
    }

    public void ShowWindow<T>(Form owner, T form) where T : Form
    {
      using (form)
        form.ShowDialog(owner);
    }

    public bool ShowAskDialog(string msg, bool showMask)
    {
      return MessageBox.Show(msg, "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
    }

    public void ShowErrorInfo(string msg, string title)
    {
      MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public string GetJPM(string text)
    {
      return WordsHelper.GetFirstPinyin(text);
    }
  }
}
