using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>The tool windows' base: counts the new results since the host last reset it.</summary>
    public class FrmWithCallBack : Form
    {
        public int CountNewMessage { get; set; }
    }
}
