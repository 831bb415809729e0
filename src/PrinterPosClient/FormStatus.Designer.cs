namespace PrinterPosClient
{
    partial class FormStatus
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStatus));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.notifyIconApp = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStripIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStripApp = new System.Windows.Forms.MenuStrip();
            this.archivoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAppExit = new System.Windows.Forms.ToolStripMenuItem();
            this.bwvSettings = new Microsoft.AspNetCore.Components.WebView.WindowsForms.BlazorWebView();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStripIcon.SuspendLayout();
            this.menuStripApp.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelVersion});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabelVersion
            // 
            this.toolStripStatusLabelVersion.Name = "toolStripStatusLabelVersion";
            resources.ApplyResources(this.toolStripStatusLabelVersion, "toolStripStatusLabelVersion");
            // 
            // notifyIconApp
            // 
            this.notifyIconApp.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIconApp.ContextMenuStrip = this.contextMenuStripIcon;
            resources.ApplyResources(this.notifyIconApp, "notifyIconApp");
            this.notifyIconApp.DoubleClick += new System.EventHandler(this.NotifyIconApp_DoubleClick);
            // 
            // contextMenuStripIcon
            // 
            this.contextMenuStripIcon.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStripIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemExit});
            this.contextMenuStripIcon.Name = "contextMenuStripApp";
            this.contextMenuStripIcon.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStripIcon.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenuStripIcon, "contextMenuStripIcon");
            // 
            // toolStripMenuItemExit
            // 
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            resources.ApplyResources(this.toolStripMenuItemExit, "toolStripMenuItemExit");
            this.toolStripMenuItemExit.Click += new System.EventHandler(this.ToolStripMenuItemExit_Click);
            // 
            // menuStripApp
            // 
            this.menuStripApp.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStripApp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.archivoToolStripMenuItem});
            resources.ApplyResources(this.menuStripApp, "menuStripApp");
            this.menuStripApp.Name = "menuStripApp";
            this.menuStripApp.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStripApp.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStripApp_ItemClicked);
            // 
            // archivoToolStripMenuItem
            // 
            this.archivoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAppExit});
            this.archivoToolStripMenuItem.Name = "archivoToolStripMenuItem";
            resources.ApplyResources(this.archivoToolStripMenuItem, "archivoToolStripMenuItem");
            // 
            // toolStripMenuItemAppExit
            // 
            this.toolStripMenuItemAppExit.Name = "toolStripMenuItemAppExit";
            resources.ApplyResources(this.toolStripMenuItemAppExit, "toolStripMenuItemAppExit");
            this.toolStripMenuItemAppExit.Click += new System.EventHandler(this.ToolStripMenuItemExit_Click);
            // 
            // bwvSettings
            // 
            resources.ApplyResources(this.bwvSettings, "bwvSettings");
            this.bwvSettings.BackColor = System.Drawing.Color.White;
            this.bwvSettings.Name = "bwvSettings";
            // 
            // FormStatus
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bwvSettings);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStripApp);
            this.MainMenuStrip = this.menuStripApp;
            this.Name = "FormStatus";
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.FormStatus_Activated);
            this.Load += new System.EventHandler(this.FormStatus_Load);
            this.Resize += new System.EventHandler(this.FormStatus_Resize);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStripIcon.ResumeLayout(false);
            this.menuStripApp.ResumeLayout(false);
            this.menuStripApp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelVersion;
        private System.Windows.Forms.NotifyIcon notifyIconApp;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripIcon;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
        private System.Windows.Forms.MenuStrip menuStripApp;
        private System.Windows.Forms.ToolStripMenuItem archivoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAppExit;
        private Microsoft.AspNetCore.Components.WebView.WindowsForms.BlazorWebView bwvSettings;
    }
}
