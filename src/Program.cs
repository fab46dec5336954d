/*
 * Opens the updater window only when no other process named AutoUpd is running. If a process
 * matching the MainApp app setting is found, it first waits five seconds. Both checks scan every
 * running process by name.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Configuration; //读取config配置文件

namespace AutoUpdate
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The count includes this process itself, so a value above one means another copy is
            // already running.
            if (SelfProcessCount() > 1)
            {
                MessageBox.Show("系统已经打开，禁止重复运行 ！", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Application.Exit();
                return;
            }
            if (MainAppProcessCount() > 0)
            {
                // Waits a fixed five seconds once and never checks again whether the main
                // application is still running.
                System.Threading.Thread.Sleep(5000);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new UpdateMain());
        }
        /// <summary>
        /// 检测AutoUpd.exe这个进程是否重复运行
        /// </summary>
        private static int SelfProcessCount()
        {
            Process[] PS = Process.GetProcesses();
            int SameNameCount = 0;
            foreach (Process P in PS)
            {
                if (P.ProcessName.Trim() == "AutoUpd")
                {
                    SameNameCount++;
                    // Counting stops at two, which is enough for the caller's test of more than
                    // one.
                    if (SameNameCount > 1)
                        break;
                }
            }
            return SameNameCount;
        }

        /// <summary>
        /// 检测主程序是否运行中
        /// </summary>
        private static int MainAppProcessCount()
        {
            Process[] PS = Process.GetProcesses();
            int SameNameCount = 0;
            foreach (Process P in PS)
            {
                // The MainApp setting must be present, and it is read and trimmed again for each
                // process.
                if (P.ProcessName.Trim() == ConfigurationManager.AppSettings["MainApp"].Trim())
                {
                    SameNameCount++;
                    // This breaks on the first match, so the result is only ever 0 or 1.
                    if (SameNameCount > 0)
                        break;
                }
            }
            return SameNameCount;
        }

    }
}
