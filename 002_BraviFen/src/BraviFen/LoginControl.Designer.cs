using System;
using System.Text;
namespace BraviFen
{
    partial class LoginControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginControl));
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonProxy = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.redCheckBoxProxy = new BraviFen.RedCheckBox();
            this.roundButtonLogin = new BraviFen.RoundButton();
            this.roundButtonCancel = new BraviFen.RoundButton();
            this.closeButton1 = new BraviFen.CaptionButton();
            this.redCheckBoxAuto = new BraviFen.RedCheckBox();
            this.redCheckBoxSave = new BraviFen.RedCheckBox();
            this.inputControlPw = new BraviFen.InputControl();
            this.inputControlUser = new BraviFen.InputControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(0)))), ((int)(((byte)(81)))));
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Name = "label4";
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // buttonProxy
            // 
            resources.ApplyResources(this.buttonProxy, "buttonProxy");
            this.buttonProxy.Name = "buttonProxy";
            this.toolTip1.SetToolTip(this.buttonProxy, resources.GetString("buttonProxy.ToolTip"));
            this.buttonProxy.UseVisualStyleBackColor = true;
            this.buttonProxy.Click += new System.EventHandler(this.buttonProxy_Click);
            // 
            // redCheckBoxProxy
            // 
            resources.ApplyResources(this.redCheckBoxProxy, "redCheckBoxProxy");
            this.redCheckBoxProxy.Name = "redCheckBoxProxy";
            this.redCheckBoxProxy.Radio = false;
            this.redCheckBoxProxy.UseVisualStyleBackColor = true;
            this.redCheckBoxProxy.CheckedChanged += new System.EventHandler(this.redCheckBoxProxy_CheckedChanged);
            // 
            // roundButtonLogin
            // 
            this.roundButtonLogin.Cursor = System.Windows.Forms.Cursors.Default;
            this.roundButtonLogin.FaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(160)))), ((int)(((byte)(200)))));
            resources.ApplyResources(this.roundButtonLogin, "roundButtonLogin");
            this.roundButtonLogin.ForeColor = System.Drawing.Color.White;
            this.roundButtonLogin.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(180)))), ((int)(((byte)(220)))));
            this.roundButtonLogin.ImageOffset = new System.Drawing.Point(0, 0);
            this.roundButtonLogin.Name = "roundButtonLogin";
            this.roundButtonLogin.UseVisualStyleBackColor = true;
            this.roundButtonLogin.Click += new System.EventHandler(this.roundButtonLogin_Click);
            // 
            // roundButtonCancel
            // 
            this.roundButtonCancel.FaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            resources.ApplyResources(this.roundButtonCancel, "roundButtonCancel");
            this.roundButtonCancel.ForeColor = System.Drawing.Color.White;
            this.roundButtonCancel.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.roundButtonCancel.ImageOffset = new System.Drawing.Point(0, 0);
            this.roundButtonCancel.Name = "roundButtonCancel";
            this.roundButtonCancel.UseVisualStyleBackColor = true;
            this.roundButtonCancel.Click += new System.EventHandler(this.roundButtonCancel_Click);
            // 
            // closeButton1
            // 
            resources.ApplyResources(this.closeButton1, "closeButton1");
            this.closeButton1.BackColor = System.Drawing.Color.White;
            this.closeButton1.DrawColor = System.Drawing.SystemColors.WindowText;
            this.closeButton1.Maximize = false;
            this.closeButton1.Minimize = false;
            this.closeButton1.Name = "closeButton1";
            this.closeButton1.UseVisualStyleBackColor = false;
            this.closeButton1.Click += new System.EventHandler(this.closeButton1_Click);
            // 
            // redCheckBoxAuto
            // 
            resources.ApplyResources(this.redCheckBoxAuto, "redCheckBoxAuto");
            this.redCheckBoxAuto.Name = "redCheckBoxAuto";
            this.redCheckBoxAuto.Radio = false;
            this.redCheckBoxAuto.UseVisualStyleBackColor = true;
            // 
            // redCheckBoxSave
            // 
            resources.ApplyResources(this.redCheckBoxSave, "redCheckBoxSave");
            this.redCheckBoxSave.Name = "redCheckBoxSave";
            this.redCheckBoxSave.Radio = false;
            this.redCheckBoxSave.UseVisualStyleBackColor = true;
            this.redCheckBoxSave.CheckedChanged += new System.EventHandler(this.checkBoxSave_CheckedChanged);
            // 
            // inputControlPw
            // 
            resources.ApplyResources(this.inputControlPw, "inputControlPw");
            this.inputControlPw.BackColor = System.Drawing.Color.White;
            this.inputControlPw.DefaultText = "Passwort";
            this.inputControlPw.Name = "inputControlPw";
            this.inputControlPw.PasswordChar = '*';
            // 
            // inputControlUser
            // 
            resources.ApplyResources(this.inputControlUser, "inputControlUser");
            this.inputControlUser.BackColor = System.Drawing.Color.White;
            this.inputControlUser.DefaultText = "Benutzername";
            this.inputControlUser.Name = "inputControlUser";
            this.inputControlUser.PasswordChar = '\0';
            // 
            // LoginControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.buttonProxy);
            this.Controls.Add(this.redCheckBoxProxy);
            this.Controls.Add(this.roundButtonLogin);
            this.Controls.Add(this.roundButtonCancel);
            this.Controls.Add(this.closeButton1);
            this.Controls.Add(this.redCheckBoxAuto);
            this.Controls.Add(this.redCheckBoxSave);
            this.Controls.Add(this.inputControlPw);
            this.Controls.Add(this.inputControlUser);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.Name = "LoginControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private InputControl inputControlUser;
        private InputControl inputControlPw;

        private RedCheckBox redCheckBoxSave;
        private RedCheckBox redCheckBoxAuto;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label4;

        private CaptionButton closeButton1;
        private RoundButton roundButtonCancel;
        private RoundButton roundButtonLogin;
        private RedCheckBox redCheckBoxProxy;
        private System.Windows.Forms.Button buttonProxy;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
