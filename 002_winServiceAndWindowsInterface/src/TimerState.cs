/*
 * Holds a threading timer together with a counter so both can travel as one state object; the
 * counter starts at zero.
 */
using System.Windows.Forms;
using Microsoft.Win32;  
using System.ServiceProcess;
using System.Threading;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using System.Net.Mail;

namespace winServiceAndWindowsInterface
{
    internal class TimerState
    {
        public System.Threading.Timer tmr;
        public int counter = 0;

        public TimerState()
        {
            this.counter = 0;
        }
    }
}
