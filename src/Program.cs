using System;
using System.Windows.Forms;

namespace IP_Range_Deaggregator
{
  static class Program
  {
    /// <summary>
    /// Itt kezdődik el az alkalmazás.
    /// </summary>
    [STAThread]
    static void Main()
    {
      // Visual styles and text rendering must be set before the first window is created.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new MainForm());
    }
  }
}
