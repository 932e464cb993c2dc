namespace NMRObjective.Entities
{
    partial class VMFEntity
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
            this.nameLabel = new System.Windows.Forms.Label();
            this.typeLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nameLabel.Location = new System.Drawing.Point(3, 3);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(64, 51);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.nameLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Label_MouseDown);
            this.nameLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Label_MouseMove);
            this.nameLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Label_MouseUp);
            // 
            // typeLabel
            // 
            this.typeLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.typeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.typeLabel.Location = new System.Drawing.Point(3, 54);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(64, 13);
            this.typeLabel.TabIndex = 1;
            this.typeLabel.Text = "Extraction";
            this.typeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.typeLabel.Visible = false;
            this.typeLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Label_MouseDown);
            this.typeLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Label_MouseMove);
            this.typeLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Label_MouseUp);
            // 
            // VMFEntity
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.typeLabel);
            this.Name = "VMFEntity";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(70, 70);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.VMFEntity_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.VMFEntity_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.VMFEntity_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label nameLabel;
        protected System.Windows.Forms.Label typeLabel;
    }
}
