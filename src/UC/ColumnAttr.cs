/*
 * Describes one grid column for BaseForm.SetDGColumnAttr: the bound property or button name,
 * header, width and type. The short constructor keeps the defaults of centred, visible and
 * read-only. The long one always makes a text column with the given alignment, visibility and
 * editability.
 */
using System.Windows.Forms;

namespace draveza.UC
{
  public enum ColumnType
  {
    Text,
    Button,
  }

  public class ColumnAttr
  {
    public string name;
    public string headerText;
    public int width;
    public ColumnType type;
    public DataGridViewContentAlignment alignment = DataGridViewContentAlignment.MiddleCenter;
    public bool visible = true;
    public bool readOnly = true;

    public ColumnAttr(string name, string headerText, int width, ColumnType type)
    {
      this.name = name;
      this.headerText = headerText;
      this.width = width;
      this.type = type;
    }

    public ColumnAttr(string name, string headerText, int width, DataGridViewContentAlignment alignment, bool visible, bool readOnly)
      : this(name, headerText, width, ColumnType.Text)
    {
      this.alignment = alignment;
      this.visible = visible;
      this.readOnly = readOnly;
    }
  }
}
