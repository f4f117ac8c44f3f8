/*
 * One link row: an auto-assigned key, a sort serial, a display name, its pinyin initials and the
 * address.
 */
using SqlSugar;

namespace draveza.api.model
{
  public class DravezaUrl
  {
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int id { get; set; }

    public int serial { get; set; }

    public string name { get; set; }

    public string jpm { get; set; }

    public string url { get; set; }
  }
}
