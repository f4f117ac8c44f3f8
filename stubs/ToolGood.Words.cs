// Replacement for ToolGood.Words, which no registry here serves: the first pinyin letters of a text.
// GB2312 orders its level-1 characters (0xB0A1 to 0xD7F9) by pinyin, so a character's code
// among the first codes of each letter gives its initial.
using System;
using System.Text;

namespace ToolGood.Words
{
  public static class WordsHelper
  {
    private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
    private static readonly int[] FirstCodes = new int[23]
    {
      0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
      0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1
    };

    /// <summary>
    /// Level-2 hanzi stay unchanged here. ToolGood.Words gives their initials too.
    /// </summary>
    public static string GetFirstPinyin(string text)
    {
      Encoding gb2312 = Encoding.GetEncoding("gb2312");
      StringBuilder sb = new StringBuilder();
      foreach (char c in text)
      {
        byte[] bytes = gb2312.GetBytes(c.ToString());
        int code = bytes.Length == 2 ? bytes[0] << 8 | bytes[1] : 0;
        if (code >= 0xB0A1 && code <= 0xD7F9)
          sb.Append(Letters[Array.FindLastIndex(FirstCodes, first => first <= code)]);
        else
          sb.Append(c);
      }
      return sb.ToString();
    }
  }
}
