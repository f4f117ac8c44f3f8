/*
 * Runs the main form as the application's message loop.
 */
using System;
using System.Windows.Forms;

namespace draveza
{
  internal static class Program
  {
    [STAThread]
    private static void Main()
    {
      Application.Run(new Frm_Main());
    }
  }
}
