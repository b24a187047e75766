using System.Windows.Forms;

namespace VmsCommandline
{
    public class MainForm : Form
    {
    }
}
