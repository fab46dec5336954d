/*
 * Once shown, the form copies each file from the configured update folder under the startup
 * directory into that directory, overwriting existing files, then starts the configured main
 * program and closes; a copy error is shown in a message box but the launch still happens.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace AutoUpdate
{
    /// <summary>
    /// 更新窗口：复制更新文件，然后重新启动主程序
    /// </summary>
    public class UpdateMain : Form
    {
        private Label lblInfo = new Label();

        public UpdateMain()
        {
            Text = "自动更新";
            lblInfo.Dock = DockStyle.Fill;
            lblInfo.Text = "正在更新，请稍候……";
            Controls.Add(lblInfo);
            // Copying waits for Shown so the window and label are visible first.
            Shown += UpdateMain_Shown;
        }

        /// <summary>
        /// 把更新目录中的文件复制到程序目录，启动主程序后关闭窗口
        /// </summary>
        private void UpdateMain_Shown(object sender, EventArgs e)
        {
            string dir = Application.StartupPath;
            try
            {
                // GetFiles returns only top-level files, so subfolders are not copied.
                foreach (string file in Directory.GetFiles(Path.Combine(dir, ConfigurationManager.AppSettings["UpdatePath"])))
                {
                    string name = Path.GetFileName(file);
                    lblInfo.Text = "正在复制：" + name;
                    // Copying runs on the UI thread; this lets the label repaint between files.
                    Application.DoEvents();
                    File.Copy(file, Path.Combine(dir, name), true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "更新失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Process.Start(Path.Combine(dir, ConfigurationManager.AppSettings["MainApp"] + ".exe"));
            Close();
        }
    }
}
