// Stand-in for SunnyUI (Sunny.UI), which no registry here serves: plain Windows Forms controls
// with the members that draveza's forms set. UITabControl draws its own tab captions.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
  public enum UIMenuStyle
  {
    Custom,
  }

  public enum UIStyle
  {
    Custom,
  }

  /// <summary>
  /// This stub only joins the container and styles nothing, unlike SunnyUI's style manager, which
  /// applies a theme to its forms.
  /// </summary>
  public class UIStyleManager : Component
  {
    public UIStyleManager(IContainer container)
    {
      container.Add(this);
    }
  }

  public class UITabControl : TabControl
  {
    public string MainPage { get; set; }

    public UIMenuStyle MenuStyle { get; set; }

    public Color TabBackColor { get; set; }

    public Color TabSelectedColor { get; set; }

    public Color TabUnSelectedForeColor { get; set; }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      bool selected = e.Index == this.SelectedIndex;
      using (SolidBrush brush = new SolidBrush(selected ? this.TabSelectedColor : this.TabBackColor))
        e.Graphics.FillRectangle(brush, e.Bounds);
      TextRenderer.DrawText(e.Graphics, this.TabPages[e.Index].Text, this.Font, e.Bounds, selected ? this.ForeColor : this.TabUnSelectedForeColor);
      base.OnDrawItem(e);
    }
  }

  public class UIDataGridView : DataGridView
  {
    public int SelectedIndex { get; set; }

    public bool ShowGridLine { get; set; }
  }

  public class UIButton : Button
  {
  }

  /// <summary>
  /// These properties only store values here. In SunnyUI they change how the box is drawn or what
  /// input it accepts.
  /// </summary>
  public class UITextBox : TextBox
  {
    public int ButtonSymbol { get; set; }

    public Color FillColor { get; set; }

    public double Maximum { get; set; }

    public double Minimum { get; set; }

    public ContentAlignment TextAlignment { get; set; }
  }

  public class UILabel : Label
  {
    public UIStyle Style { get; set; }
  }
}
