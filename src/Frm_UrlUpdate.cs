/*
 * Edits one link: an id above zero loads that row into the three boxes on Load, and any other id
 * starts empty. Save requires a non-blank name and url and recomputes the initials from the name.
 * It hands the row to the shared api, which inserts when the id is 0 and updates otherwise, then
 * closes the dialog with OK.
 */
using draveza.api.model;
using Sunny.UI;
using System;
using System.Windows.Forms;

namespace draveza
{
  public class Frm_UrlUpdate : BaseForm
  {
    private int id;
    private UILabel uiLabel1;
    private UITextBox uiTBox_serial;
    private UILabel uiLabel2;
    private UITextBox uiTBox_name;
    private UILabel uiLabel3;
    private UITextBox uiTBox_url;
    private UIButton uiBtn_Save;

    public Frm_UrlUpdate(int id)
    {
      this.id = id;
      this.InitializeComponent();
    }

    public override void InitForm()
    {
      base.InitForm();
      if (this.id <= 0)
        return;
      DravezaUrl dravezaUrl = BaseForm.api.DravezaUrlGet(this.id);
      this.uiTBox_serial.Text = dravezaUrl.serial.ToString();
      this.uiTBox_name.Text = dravezaUrl.name;
      this.uiTBox_url.Text = dravezaUrl.url;
    }

    private void uiBtn_Save_Click(object sender, EventArgs e)
    {
      string name = this.uiTBox_name.Text.Trim();
      string url = this.uiTBox_url.Text.Trim();
      if (name == "")
      {
        this.ShowErrorInfo("名称不能为空", "错误");
        return;
      }
      if (url == "")
      {
        this.ShowErrorInfo("链接地址不能为空", "错误");
        return;
      }
      int serial;
      // A serial that is blank or not a number is saved as 0, because TryParse sets it to 0 on
      // failure.
      int.TryParse(this.uiTBox_serial.Text.Trim(), out serial);
      BaseForm.api.DravezaUrlSave(new DravezaUrl()
      {
        id = this.id,
        serial = serial,
        name = name,
        jpm = this.GetJPM(name),
        url = url
      });
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void InitializeComponent()
    {
      this.uiLabel1 = new UILabel();
      this.uiTBox_serial = new UITextBox();
      this.uiLabel2 = new UILabel();
      this.uiTBox_name = new UITextBox();
      this.uiLabel3 = new UILabel();
      this.uiTBox_url = new UITextBox();
      this.uiBtn_Save = new UIButton();
      this.SuspendLayout();
      this.uiLabel1.AutoSize = true;
      this.uiLabel1.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiLabel1.Location = new System.Drawing.Point(20, 23);
      this.uiLabel1.Text = "序号";
      this.uiTBox_serial.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiTBox_serial.Location = new System.Drawing.Point(110, 19);
      this.uiTBox_serial.Name = "uiTBox_serial";
      this.uiTBox_serial.Size = new System.Drawing.Size(100, 29);
      this.uiLabel2.AutoSize = true;
      this.uiLabel2.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiLabel2.Location = new System.Drawing.Point(20, 63);
      this.uiLabel2.Text = "名称";
      this.uiTBox_name.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiTBox_name.Location = new System.Drawing.Point(110, 59);
      this.uiTBox_name.Name = "uiTBox_name";
      this.uiTBox_name.Size = new System.Drawing.Size(300, 29);
      this.uiLabel3.AutoSize = true;
      this.uiLabel3.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiLabel3.Location = new System.Drawing.Point(20, 103);
      this.uiLabel3.Text = "链接地址";
      this.uiTBox_url.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiTBox_url.Location = new System.Drawing.Point(110, 99);
      this.uiTBox_url.Name = "uiTBox_url";
      this.uiTBox_url.Size = new System.Drawing.Size(300, 29);
      this.uiBtn_Save.Cursor = Cursors.Hand;
      this.uiBtn_Save.Font = new System.Drawing.Font("微软雅黑", 12f);
      this.uiBtn_Save.Location = new System.Drawing.Point(110, 145);
      this.uiBtn_Save.Name = "uiBtn_Save";
      this.uiBtn_Save.Size = new System.Drawing.Size(100, 35);
      this.uiBtn_Save.Text = "保存";
      this.uiBtn_Save.Click += new EventHandler(this.uiBtn_Save_Click);
      this.AutoScaleDimensions = new System.Drawing.SizeF(10f, 21f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(440, 200);
      this.Controls.Add(this.uiLabel1);
      this.Controls.Add(this.uiTBox_serial);
      this.Controls.Add(this.uiLabel2);
      this.Controls.Add(this.uiTBox_name);
      this.Controls.Add(this.uiLabel3);
      this.Controls.Add(this.uiTBox_url);
      this.Controls.Add(this.uiBtn_Save);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.Name = "Frm_UrlUpdate";
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "链接维护";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
