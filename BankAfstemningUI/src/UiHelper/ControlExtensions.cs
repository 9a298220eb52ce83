/*
 * Restart resets a Windows Forms timer's interval by stopping and starting it, and UiThread runs
 * code on a control's UI thread: it is queued without waiting when called from another thread, and
 * run at once otherwise.
 */
using System;
using System.Windows.Forms;

namespace BankAfstemningUI.UiHelper
{
    public static class TimerExtensions
    {
        public static void Restart(this Timer timer)
        {
            timer.Stop();
            timer.Start();
        }
    }

    public static class ControlExtensions
    {
        public static void UiThread(this Control @this, Action code)
        {
            if (@this.InvokeRequired)
            {
                @this.BeginInvoke(code);
            }
            else
            {
                code.Invoke();
            }
        }
    }
}
