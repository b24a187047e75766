namespace VmsCommandline
{
    partial class PlaybackControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._statusLabel = new System.Windows.Forms.Label();
            this._timeLabel = new System.Windows.Forms.Label();
            this._liveLabel = new System.Windows.Forms.Label();
            this._snapshotButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _statusLabel
            // 
            this._statusLabel.AutoSize = true;
            this._statusLabel.Font = new System.Drawing.Font("Franklin Gothic Medium", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._statusLabel.ForeColor = System.Drawing.Color.Yellow;
            this._statusLabel.Location = new System.Drawing.Point(0, 0);
            this._statusLabel.Name = "_statusLabel";
            this._statusLabel.Size = new System.Drawing.Size(44, 20);
            this._statusLabel.TabIndex = 0;
            this._statusLabel.Text = "STOP";
            // 
            // _timeLabel
            // 
            this._timeLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._timeLabel.AutoSize = true;
            this._timeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._timeLabel.ForeColor = System.Drawing.Color.Yellow;
            this._timeLabel.Location = new System.Drawing.Point(377, -1);
            this._timeLabel.Name = "_timeLabel";
            this._timeLabel.Size = new System.Drawing.Size(0, 20);
            this._timeLabel.TabIndex = 6;
            this._timeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _liveLabel
            // 
            this._liveLabel.AutoSize = true;
            this._liveLabel.Font = new System.Drawing.Font("Franklin Gothic Medium", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._liveLabel.ForeColor = System.Drawing.Color.Gray;
            this._liveLabel.Location = new System.Drawing.Point(0, 20);
            this._liveLabel.Name = "_liveLabel";
            this._liveLabel.Size = new System.Drawing.Size(36, 20);
            this._liveLabel.TabIndex = 7;
            this._liveLabel.Text = "LIVE";
            this._liveLabel.Visible = false;
            // 
            // _snapshotButton
            // 
            this._snapshotButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._snapshotButton.Enabled = false;
            this._snapshotButton.Location = new System.Drawing.Point(680, 12);
            this._snapshotButton.Name = "_snapshotButton";
            this._snapshotButton.Size = new System.Drawing.Size(102, 36);
            this._snapshotButton.TabIndex = 8;
            this._snapshotButton.Text = "Snapshot";
            this._snapshotButton.UseVisualStyleBackColor = true;
            this._snapshotButton.Click += new System.EventHandler(this._snapshotButton_Click);
            // 
            // PlaybackControl
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this._snapshotButton);
            this.Controls.Add(this._liveLabel);
            this.Controls.Add(this._timeLabel);
            this.Controls.Add(this._statusLabel);
            this.DoubleBuffered = true;
            this.Name = "PlaybackControl";
            this.Size = new System.Drawing.Size(804, 187);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
