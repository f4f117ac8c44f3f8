using System;
using System.Windows.Forms;

namespace draveza
{
  internal static class Program
  {
    [STAThread]
    private static void Main()
    {
      Application.Run((Form) new Frm_Main());
    }
  }
}
