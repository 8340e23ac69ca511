using System.Windows.Forms;

namespace FenvaLia
{
    static class Program
    {
        /// <summary>
        /// The player opens on its caution screen, which starts the player.
        /// </summary>
        static void Main()
        {
            WarningDlg dlg = new WarningDlg();
            dlg.StartPosition = FormStartPosition.Manual;
            Application.Run(dlg);
        }
    }
}
