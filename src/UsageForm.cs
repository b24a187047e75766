/*
 * Shows the usage text stored in the form's resources, replacing its $Version$ token with
 * Global.vcpop_version when the form loads.
 */
using System;
using System.Windows.Forms;

namespace VmsCommandline
{
    public partial class UsageForm : Form
    {
        public UsageForm()
        {
            InitializeComponent();
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void richTextBox1_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Every occurrence is replaced; text without the token is left unchanged.
        /// </summary>
        private void UsageForm_Load(object sender, EventArgs e)
        {
            richTextBox1.Text=richTextBox1.Text
                .Replace("$Version$", Global.vcpop_version);

        }
    }
}
