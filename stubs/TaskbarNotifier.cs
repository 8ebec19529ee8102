// Stand-in for the skinned taskbar popup that the tray program uses (outside code that can't be had
// here): a borderless window with a background bitmap that slides in at the bottom right of the
// screen, stays, and slides out. A click on its content raises ContentClick; PopupEnded is raised
// when it has gone.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CustomUIControls
{
	public class TaskbarNotifier : Form
	{
		public event EventHandler ContentClick;
		public event EventHandler PopupEnded;
		readonly Timer timer = new Timer();
		string title = "";
		string content = "";
		int visibleHeight;
		int step;
		bool hiding;
		int timeToStay;
		int timeToHide;

		public TaskbarNotifier()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			Size = new Size(200, 100);
			timer.Tick += new EventHandler(Slide);
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		public void SetBackgroundBitmap(string file, Color transparencyColor)
		{
			using (FileStream stream = File.OpenRead(file))
				BackgroundImage = new Bitmap(Image.FromStream(stream));
			Size = BackgroundImage.Size;
			TransparencyKey = transparencyColor;
		}

		/// <summary>
		/// Times are in milliseconds.
		/// </summary>
		public void Show(string title, string content, int timeToShow, int timeToStay, int timeToHide)
		{
			this.title = title;
			this.content = content;
			Text = title;
			this.timeToStay = timeToStay;
			this.timeToHide = timeToHide;
			hiding = false;
			visibleHeight = 0;
			timer.Interval = 10;
			step = Math.Max(1, Height * timer.Interval / Math.Max(1, timeToShow));
			Place();
			base.Show();
			timer.Start();
		}

		public new void Hide()
		{
			timer.Stop();
			base.Hide();
			if (PopupEnded != null)
				PopupEnded(this, EventArgs.Empty);
		}

		void Place()
		{
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			Location = new Point(area.Right - Width, area.Bottom - visibleHeight);
		}

		void Slide(object sender, EventArgs e)
		{
			timer.Interval = 10;
			visibleHeight = Math.Max(0, Math.Min(Height, visibleHeight + (hiding ? -step : step)));
			Place();
			if (!hiding && visibleHeight == Height)
			{
				hiding = true;
				step = Math.Max(1, Height * 10 / Math.Max(1, timeToHide));
				timer.Interval = Math.Max(1, timeToStay);
			}
			else if (hiding && visibleHeight == 0)
				Hide();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawString(title, new Font(Font, FontStyle.Bold), Brushes.Black, 10, 8);
			e.Graphics.DrawString(content, Font, Brushes.Black, new RectangleF(10, 30, Width - 20, Height - 40));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Y >= 30 && ContentClick != null)
				ContentClick(this, EventArgs.Empty);
		}
	}
}
