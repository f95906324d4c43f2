/*
 * Shows the progress of a proxy server request as a message, an animated hand, a cancel image and,
 * once a total size is known, a progress bar. Initialize stores the server and handler, gives the
 * server a reference back to this control and starts a background thread that runs
 * ProxyServer.Process on the handler's URL and post data. The public delegates wrap SetTotalSize,
 * SetSizeDownloaded and ThreadFinished so other threads can pass them to Invoke. When Process
 * ends, it invokes ThreadFinished, which raises ProxyRequestCompleted. Return or a tap on the
 * cancel image aborts the thread and raises ProxyRequestCancel, and a ten-minute timer also aborts
 * it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.CompilerServices;

using DraraRex.Miscellaneous;
using DraraRex.Interfaces;
using DraraRex.Server;

namespace DraraRex.Controls
{
	public class ProxyControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerAnimation;
		private System.Windows.Forms.ImageList imageAnimatedHand;
		protected string Message="Connecting";
		protected System.Drawing.StringFormat sf=new StringFormat();
		protected System.Drawing.StringFormat _sf=new StringFormat();
		private ProxyRequestCompleted proxyRequestCompleted;  
		private ProxyRequestCancel proxyRequestCancel;		
		protected DBGraphics _memGraphics=new DBGraphics();
		public ProxyServerBase ProxyServer;
		public ISupportProxyServerRequest ProxyHandler;
		private int ndxAnimation;
		public DelegateThreadFinished delegateThreadFinished;
		public DelegateSetTotalSize delegateSetTotalSize;
		public DelegateSetSizeDownloaded delegateSetSizeDownloaded;
		private Image imgHand,imgCancel;
		private bool InCancel;
		private System.Threading.Thread workerThread;
		private ProgressBar progressBar;
		
		/// <summary>
		/// Add and remove lock the instance, so handlers can be attached from any thread without
		/// losing a concurrent change to the delegate.
		/// </summary>
		public event ProxyRequestCompleted ProxyRequestCompleted
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add{proxyRequestCompleted+=value;}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove{proxyRequestCompleted-=value;}
		}	
	  
		/// <summary>
		/// Passes this control as the argument and does nothing when no handler is attached.
		/// </summary>
		public virtual void OnProxyRequestCompleted()
		{
			if(proxyRequestCompleted!=null)proxyRequestCompleted(this);
		}	
		public event ProxyRequestCancel ProxyRequestCancel
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add{proxyRequestCancel+=value;}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove{proxyRequestCancel-=value;}
		}	
	  
		public virtual void OnProxyRequestCancel()
		{
			if(proxyRequestCancel!=null)proxyRequestCancel(this);
		}	

		public ProxyControl()
		{
			InitializeComponent();
			imgCancel=Utility.LoadImage("DraraRexResources.Images.CancelServerRequest.png");
			imgHand=Utility.LoadImage("DraraRexResources.Images.Hand0.png");
			// The list's ImageSize is set to the first frame's size before the frames are added,
			// replacing the designer's 16x16.
			imageAnimatedHand.ImageSize=new Size(imgHand.Width,imgHand.Height);
			// The list gets its own copy of the first frame: timerAnimation_Tick disposes imgHand.
			imageAnimatedHand.Images.Add(Utility.LoadImage("DraraRexResources.Images.Hand0.png"));
			imageAnimatedHand.Images.Add(Utility.LoadImage("DraraRexResources.Images.Hand1.png"));
			imageAnimatedHand.Images.Add(Utility.LoadImage("DraraRexResources.Images.Hand2.png"));
			imageAnimatedHand.Images.Add(Utility.LoadImage("DraraRexResources.Images.Hand3.png"));
			imageAnimatedHand.Images.Add(Utility.LoadImage("DraraRexResources.Images.Hand4.png"));
			imageAnimatedHand.Images.Add(Utility.LoadImage("DraraRexResources.Images.Hand5.png"));
			delegateThreadFinished=new DelegateThreadFinished(ThreadFinished);
			delegateSetTotalSize=new DelegateSetTotalSize(SetTotalSize);
			delegateSetSizeDownloaded=new DelegateSetSizeDownloaded(SetSizeDownloaded);
			Resize+=new EventHandler(ProxyControl_Resize);
		}

		public void Initialize(ProxyServerBase proxyServer,ISupportProxyServerRequest proxyHandler)
		{
			ProxyServer=proxyServer;
			ProxyHandler=proxyHandler;
			ProxyServer.proxyControl=this;
			progressBar.Minimum=0;
			progressBar.Value=0;
			// Update paints the "Connecting" state right away, before the worker thread begins.
			Update();
			StartThread();
		}

		private void ProxyControl_Resize(object sender, EventArgs e)
		{
			progressBar.Location=new Point(progressBar.Location.X,ClientRectangle.Top+Utility.ScaleY(2));
			// Stretches the bar from its left edge to a scaled 4 pixels short of the cancel image,
			// and matches the image's height.
			progressBar.Size=new Size(ClientRectangle.Right-imgCancel.Width-progressBar.Location.X-Utility.ScaleX(4),imgCancel.Height);
		}
		
		public void StartThread()
		{
			workerThread=new System.Threading.Thread(new System.Threading.ThreadStart(Process));
			// A background thread does not keep the process alive when the application exits.
			workerThread.IsBackground = true;
			workerThread.Start();
		}

		/// <summary>
		/// Takes an object so it matches TimerCallback. Any exception from Abort is swallowed.
		/// </summary>
		public void KillThread(object o)
		{
			if(workerThread!=null)
			{
				try
				{
					workerThread.Abort();
				}
				catch{}
			}
		}
	
		public void CancelRequest()
		{
			if(ProxyServer!=null)ProxyServer.Cancel();
		}
	
		private void SetTotalSize(int totalSize)
		{
			Message="Downloading";
			progressBar.Visible=true;
			// The ProgressBar throws if Value goes outside Minimum..Maximum, so later
			// SetSizeDownloaded values must not exceed this total.
			progressBar.Maximum=totalSize;
		}
	
		private void SetSizeDownloaded(int sizeDownloaded)
		{
			progressBar.Value=sizeDownloaded;
		}
	
		private void ThreadFinished()
		{
			// Invalidate followed by Update paints "Processing" before completion handlers run on
			// the UI thread. The animation timer is then disposed, so the hand stays still from
			// then on.
			Message="Processing";
			Invalidate();
			Update();
			OnProxyRequestCompleted();
			timerAnimation.Enabled=false;
			timerAnimation.Dispose();
		}
	
		private void Process()
		{
			System.Threading.Timer t=null;
			try
			{
				if(ProxyServer!=null)
				{
					// The device is kept awake for the request, and the finally block allows sleep
					// again.
					Utility.AllowDeviceSleep(false);
					TimerCallback timerCallback = new TimerCallback(KillThread);
					// One-shot timer: 10*60*1000 = 600000 ms, which is ten minutes, and a period
					// of -1 means no repeat. When it fires, KillThread aborts this thread, and the
					// ThreadAbortException is caught below.
					t=new System.Threading.Timer(timerCallback,null,10*60*1000,-1);
					ProxyServer.Process(this.ProxyHandler.GetURL().ToString(),this.ProxyHandler.GetPostData().ToString());
				}
			}
			catch(System.Threading.ThreadAbortException)
			{}
			catch(ObjectDisposedException)
			{}
			finally
			{
				if(t!=null)
				{
					// Setting both times to Infinite stops the timeout from firing once the
					// request is over.
					t.Change(System.Threading.Timeout.Infinite,System.Threading.Timeout.Infinite);
					t.Dispose();
				}
				// Blocks until ThreadFinished has run on the UI thread. Completion is raised after
				// a cancel or timeout too, but not once this control is gone, where Invoke throws.
				try
				{
					Invoke(delegateThreadFinished);
				}
				catch(InvalidOperationException)
				{}
				Utility.AllowDeviceSleep(true);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{}

		protected override void OnPaint(PaintEventArgs e)
		{
			_memGraphics.CreateDoubleBuffer(e.Graphics,ClientRectangle.Width,ClientRectangle.Height);
			Graphics g=_memGraphics.g;
			g.FillRectangle(Constants.WhiteBrush,0,0,ClientRectangle.Width,ClientRectangle.Height);
			Rectangle rc=ClientRectangle;
			// Width and height are reduced by one because DrawRectangle draws the outline one
			// pixel past the given size.
			rc.Width-=1;
			rc.Height-=1;
			g.DrawRectangle(Constants.OrangePen,rc);
			int top=ClientRectangle.Top;
			int bottom=ClientRectangle.Bottom;
			if(imgCancel!=null)
			{
				int x=ClientRectangle.Right-imgCancel.Width-Utility.ScaleX(2);
				int y=ClientRectangle.Top+Utility.ScaleY(2);
				top=y+imgCancel.Height;
				g.DrawImage(imgCancel,x,y);
				// rcCancel keeps the painted cancel bounds for the mouse handlers to hit-test.
				rcCancel.X=x;
				rcCancel.Y=y;
				rcCancel.Width=imgCancel.Width;
				rcCancel.Height=imgCancel.Height;
			}
			if(imgHand!=null)
			{
				int x=ClientRectangle.Left+(ClientRectangle.Width/2-imgHand.Width/2);
				int y=ClientRectangle.Bottom-imgHand.Height-Utility.ScaleY(5);
				bottom=y;
				g.DrawImage(imgHand,x,y);
			}
			rc=ClientRectangle;
			rc.Y=top;
			// The message is centred in the band between the cancel image's bottom and the hand's
			// top.
			rc.Height=bottom-top;
			sf.Alignment=StringAlignment.Center;
			sf.LineAlignment=StringAlignment.Center;
			g.DrawString(Message,Constants.FontNormal,Constants.BlackBrush,rc,sf);
			_memGraphics.Render(e.Graphics);
		}

		Rectangle rcCancel=Rectangle.Empty;
		
		private void timerAnimation_Tick(object sender, EventArgs e)
		{
			// Cycles through the list frames 0..Count-1, then wraps to 0. With six frames and the
			// designer's 200 ms interval, one cycle takes 1.2 seconds.
			if(imgHand!=null)imgHand.Dispose();
			imgHand=imageAnimatedHand.Images[ndxAnimation];
			ndxAnimation++;
			if(ndxAnimation>=imageAnimatedHand.Images.Count)ndxAnimation=0;
			Invalidate();
		}

		private void ProxyControl_KeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					TryCancelRequest();
					break;
			}
		}

		/// <summary>
		/// Aborts the worker directly, unlike CancelRequest, which asks the server to cancel.
		/// ProxyRequestCancel is raised only when Abort does not throw.
		/// </summary>
		private void TryCancelRequest()
		{
			if(workerThread!=null)
			{
				try
				{
					workerThread.Abort();
					OnProxyRequestCancel();
				}
				catch{}
			}
		}

		private void ProxyControl_MouseDown(object sender, MouseEventArgs e)
		{
			InCancel=false;
			// A tap cancels only if both press and release fall inside rcCancel, so sliding off
			// the image before release drops the tap.
			if(rcCancel.Contains(e.X,e.Y))InCancel=true;
		}

		private void ProxyControl_MouseUp(object sender, MouseEventArgs e)
		{
			if(InCancel)
				if(rcCancel.Contains(e.X,e.Y))
					TryCancelRequest();

			InCancel=false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.timerAnimation = new System.Windows.Forms.Timer();
			this.imageAnimatedHand = new System.Windows.Forms.ImageList();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// timerAnimation
			// 
			this.timerAnimation.Enabled = true;
			this.timerAnimation.Interval = 200;
			this.timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
			// 
			// imageAnimatedHand
			// 
			this.imageAnimatedHand.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(3, 3);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(144, 20);
			this.progressBar.Visible = false;
			// 
			// ProxyControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.progressBar);
			this.Name = "ProxyControl";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ProxyControl_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ProxyControl_MouseUp);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProxyControl_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
