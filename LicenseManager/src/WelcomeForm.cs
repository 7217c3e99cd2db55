/*
 * Acts as the entry gate that checks whether the current Windows user is in the Administrators
 * role. On load, an administrator gets Form1 shown modally, and this form closes when Form1
 * returns. Anyone else stays on this form, which shows their account name and asks them to log in
 * as an administrator; Cancel ends the application.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LicenseManager
{
	/// <summary>
	/// Summary description for WelcomeForm.
	/// </summary>
	public class WelcomeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label LoggedInAsLabel;
		private System.Windows.Forms.Label label4;
		private System.ComponentModel.Container components = null;

		public WelcomeForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeForm));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.LoggedInAsLabel = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(10, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(300, 22);
			this.label1.TabIndex = 0;
			this.label1.Text = "Welcome to the License Manager utility.";
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Location = new System.Drawing.Point(10, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(300, 56);
			this.label2.TabIndex = 1;
			this.label2.Text = "To License software, you must be logged-in as an Administrator, or have administr" +
				"ator privileges.";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(112, 0);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// label3
			// 
			this.label3.Dock = System.Windows.Forms.DockStyle.Top;
			this.label3.Location = new System.Drawing.Point(10, 88);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(300, 24);
			this.label3.TabIndex = 3;
			this.label3.Text = "Currently logged in as:";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonCancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(10, 219);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(300, 24);
			this.panel1.TabIndex = 4;
			// 
			// LoggedInAsLabel
			// 
			this.LoggedInAsLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.LoggedInAsLabel.Location = new System.Drawing.Point(10, 112);
			this.LoggedInAsLabel.Name = "LoggedInAsLabel";
			this.LoggedInAsLabel.Size = new System.Drawing.Size(300, 56);
			this.LoggedInAsLabel.TabIndex = 5;
			this.LoggedInAsLabel.Text = "dont know";
			this.LoggedInAsLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label4
			// 
			this.label4.Dock = System.Windows.Forms.DockStyle.Top;
			this.label4.Location = new System.Drawing.Point(10, 168);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(300, 40);
			this.label4.TabIndex = 6;
			this.label4.Text = "Please log in as an administrator and then try again!";
			// 
			// WelcomeForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 253);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.LoggedInAsLabel);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "WelcomeForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Welcome to the License Manager";
			this.Load += new System.EventHandler(this.WelcomeForm_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Exits the whole application, not just this form.
			Application.Exit();		
		}

		private bool isAnAdmin()
		{
			// Switches the application domain to the Windows principal policy before the role
			// check.
			System.AppDomain.CurrentDomain.
				SetPrincipalPolicy( System.Security.Principal.PrincipalPolicy.WindowsPrincipal );

			System.Security.Principal.WindowsIdentity WI = 
				System.Security.Principal.WindowsIdentity.GetCurrent();

			System.Security.Principal.WindowsPrincipal WP = 
				new System.Security.Principal.WindowsPrincipal(WI);

			// As a side effect, the account name is shown whatever the role check returns.
			this.LoggedInAsLabel.Text = WI.Name;

			if(WP.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator))
				return true;
			else
				return false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void WelcomeForm_Load(object sender, System.EventArgs e)
		{
			// determine if the user is an Administrator
			if(isAnAdmin())
			{
				// go ahead and hide
				this.Visible = false;

				// This form is hidden while Form1 runs modally, then closed once Form1 is
				// dismissed. For a non-administrator none of this runs, and the form stays
				// visible.
				using(Form1 f = new Form1())
				{
					f.ShowDialog();
				}

				this.Close();
			}
		}
	}
}
