/*
 * A dialog that edits one Trend's display range, color and visibility flags. The constructor
 * copies the trend's current values into the controls. OK and Apply both run Validate, which
 * parses the two range boxes, rejects a maximum not above the minimum, and only then writes every
 * value back to the trend. Cancel closes without writing anything further. ShowMinMaxOnly, read
 * when the form loads, hides the color and visibility panel and the Apply button and shrinks the
 * window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Label = System.Windows.Forms.Label;
#region Other Namespaces
using ZedGraph;
#endregion

namespace SysaVan {
	public class TrendProperties : Form {

		#region Data Members
		IContainer components = null;
		Trend m_trend;
		bool m_showMinMaxOnly;
		Button m_ok;
		Button m_cancel;
		Button m_apply;
		Button m_selectColor;
		Label m_name;
		Label m_minLabel;
		Label m_maxLabel;
		Label m_displayLabel;
		Label m_rangeLabel;
		ColorDialog m_colorDialog;
		Panel m_color;
		TextBox m_tbMin;
		TextBox m_tbMax;
		CheckBox m_yAxisVisible;
		CheckBox m_trendLineVisible;
		Panel m_top;
		Panel m_middle;
		Panel m_bottom;
		#endregion

		#region Methods
		//*********************************************************************
		///<summary>Default Constructor for Trend Properties</summary>
		///<param name="t">Trend to edit</param>
		//*********************************************************************
		public TrendProperties(Trend t)
			: base() {
			InitializeComponent();
			m_trend = t;
			m_name.Text = m_trend.Name;
			m_color.BackColor = m_trend.Color;
			// A NaN limit is shown as UIStrings.NaN_STRING instead of a number.
			m_tbMin.Text = double.IsNaN(m_trend.DisplayMin) ? 
				UIStrings.NaN_STRING : m_trend.DisplayMin.ToString();
			m_tbMax.Text = double.IsNaN(m_trend.DisplayMax) ? 
				UIStrings.NaN_STRING : m_trend.DisplayMax.ToString();
			m_yAxisVisible.Checked = m_trend.YAxisVisible;
			m_trendLineVisible.Checked = m_trend.TrendLineVisible;
		}

		void m_selectColor_Click(object sender, EventArgs args) {
			// The dialog starts from the trend's stored color, not from the panel, so a color
			// picked but not yet applied is not the starting color on a second click.
			m_colorDialog.Color = m_trend.Color;
			if (m_colorDialog.ShowDialog() == DialogResult.OK) {
				m_color.BackColor = m_colorDialog.Color;
			}
		}

		void m_ok_Click(object sender, EventArgs args) {
			// On a failed check the form stays open so the user can correct the input.
			if (Validate()) {
				Close();
			}
		}

		void m_cancel_Click(object sender, EventArgs args) {
			Close();
		}
		
		void m_validate(object sender, EventArgs args) {
			Validate();
		}

		bool Validate() {
			double min, max;
			if (!Utils.StringToDouble(m_tbMin.Text, out min, double.MinValue, double.MaxValue, UIStrings.CATEGORY_DISPLAY, true)) {
				return false;
			}
			if (!Utils.StringToDouble(m_tbMax.Text, out max, double.MinValue, double.MaxValue, UIStrings.CATEGORY_DISPLAY, true)) {
				return false;
			}
			// Equal limits are rejected too, e.g. min 10 and max 10.
			if (max <= min) {
				MessageBox.Show(UIStrings.INVALID_MIN_MAX, UIStrings.INVALID_MIN_MAX, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			// Nothing reaches the trend until both limits are parsed and ordered, so a rejected
			// entry leaves the trend unchanged.
			m_trend.DisplayMin = min;
			m_trend.DisplayMax = max;
			m_trend.Color = m_color.BackColor;
			m_trend.YAxisVisible = m_yAxisVisible.Checked;
			m_trend.TrendLineVisible = m_trendLineVisible.Checked;
			return true;
		}

		private void TrendProperties_Load(Object sender, EventArgs args) {
			Rectangle client = this.ClientRectangle;
			// Height minus client height is the title bar and frame, added back so the client area
			// exactly fits the visible panels: 122 + 50 + border in min/max-only mode.
			int border = this.Height - client.Height;
			m_middle.Visible = !m_showMinMaxOnly;
			m_apply.Visible = !m_showMinMaxOnly;
			if (m_showMinMaxOnly) {
				this.Height = m_top.Height + m_bottom.Height + border;
				this.Width = 222;
				return;
			}
			this.Height = m_top.Height + m_middle.Height + m_bottom.Height + border;
			this.Width = 303;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.m_ok = new System.Windows.Forms.Button();
			this.m_cancel = new System.Windows.Forms.Button();
			this.m_name = new System.Windows.Forms.Label();
			this.m_minLabel = new System.Windows.Forms.Label();
			this.m_maxLabel = new System.Windows.Forms.Label();
			this.m_colorDialog = new System.Windows.Forms.ColorDialog();
			this.m_selectColor = new System.Windows.Forms.Button();
			this.m_color = new System.Windows.Forms.Panel();
			this.m_tbMax = new System.Windows.Forms.TextBox();
			this.m_tbMin = new System.Windows.Forms.TextBox();
			this.m_displayLabel = new System.Windows.Forms.Label();
			this.m_apply = new System.Windows.Forms.Button();
			this.m_yAxisVisible = new System.Windows.Forms.CheckBox();
			this.m_trendLineVisible = new System.Windows.Forms.CheckBox();
			this.m_bottom = new System.Windows.Forms.Panel();
			this.m_middle = new System.Windows.Forms.Panel();
			this.m_top = new System.Windows.Forms.Panel();
			this.m_rangeLabel = new System.Windows.Forms.Label();
			this.m_bottom.SuspendLayout();
			this.m_middle.SuspendLayout();
			this.m_top.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ok
			// 
			this.m_ok.Location = new System.Drawing.Point(25, 11);
			this.m_ok.Name = "m_ok";
			this.m_ok.Size = new System.Drawing.Size(75, 23);
			this.m_ok.TabIndex = 0;
			this.m_ok.Text = "OK";
			this.m_ok.UseVisualStyleBackColor = true;
			this.m_ok.Click += new System.EventHandler(this.m_ok_Click);
			// 
			// m_cancel
			// 
			this.m_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancel.Location = new System.Drawing.Point(106, 11);
			this.m_cancel.Name = "m_cancel";
			this.m_cancel.Size = new System.Drawing.Size(75, 23);
			this.m_cancel.TabIndex = 1;
			this.m_cancel.Text = "Cancel";
			this.m_cancel.UseVisualStyleBackColor = true;
			this.m_cancel.Click += new System.EventHandler(this.m_cancel_Click);
			// 
			// m_name
			// 
			this.m_name.AutoSize = true;
			this.m_name.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_name.Location = new System.Drawing.Point(22, 9);
			this.m_name.Name = "m_name";
			this.m_name.Size = new System.Drawing.Size(82, 17);
			this.m_name.TabIndex = 2;
			this.m_name.Text = "Trend";
			// 
			// m_minLabel
			// 
			this.m_minLabel.AutoSize = true;
			this.m_minLabel.Location = new System.Drawing.Point(22, 91);
			this.m_minLabel.Name = "m_minLabel";
			this.m_minLabel.Size = new System.Drawing.Size(117, 13);
			this.m_minLabel.TabIndex = 3;
			this.m_minLabel.Text = "Display Minimum:";
			// 
			// m_maxLabel
			// 
			this.m_maxLabel.AutoSize = true;
			this.m_maxLabel.Location = new System.Drawing.Point(22, 65);
			this.m_maxLabel.Name = "m_maxLabel";
			this.m_maxLabel.Size = new System.Drawing.Size(120, 13);
			this.m_maxLabel.TabIndex = 4;
			this.m_maxLabel.Text = "Display Maximum:";
			// 
			// m_colorDialog
			// 
			this.m_colorDialog.AllowFullOpen = false;
			this.m_colorDialog.AnyColor = true;
			this.m_colorDialog.SolidColorOnly = true;
			// 
			// m_selectColor
			// 
			this.m_selectColor.Location = new System.Drawing.Point(25, 71);
			this.m_selectColor.Name = "m_selectColor";
			this.m_selectColor.Size = new System.Drawing.Size(75, 23);
			this.m_selectColor.TabIndex = 5;
			this.m_selectColor.Text = "Color...";
			this.m_selectColor.UseVisualStyleBackColor = true;
			this.m_selectColor.Click += new System.EventHandler(this.m_selectColor_Click);
			// 
			// m_color
			// 
			this.m_color.BackColor = System.Drawing.Color.White;
			this.m_color.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_color.Location = new System.Drawing.Point(141, 71);
			this.m_color.Name = "m_color";
			this.m_color.Size = new System.Drawing.Size(100, 22);
			this.m_color.TabIndex = 6;
			this.m_color.Click += new System.EventHandler(this.m_selectColor_Click);
			// 
			// m_tbMax
			// 
			this.m_tbMax.Location = new System.Drawing.Point(151, 62);
			this.m_tbMax.Name = "m_tbMax";
			this.m_tbMax.Size = new System.Drawing.Size(50, 20);
			this.m_tbMax.TabIndex = 7;
			// 
			// m_tbMin
			// 
			this.m_tbMin.Location = new System.Drawing.Point(151, 88);
			this.m_tbMin.Name = "m_tbMin";
			this.m_tbMin.Size = new System.Drawing.Size(50, 20);
			this.m_tbMin.TabIndex = 8;
			// 
			// m_displayLabel
			// 
			this.m_displayLabel.AutoSize = true;
			this.m_displayLabel.Location = new System.Drawing.Point(144, 33);
			this.m_displayLabel.Name = "m_displayLabel";
			this.m_displayLabel.Size = new System.Drawing.Size(66, 13);
			this.m_displayLabel.TabIndex = 9;
			this.m_displayLabel.Text = "Display";
			// 
			// m_apply
			// 
			this.m_apply.Location = new System.Drawing.Point(187, 11);
			this.m_apply.Name = "m_apply";
			this.m_apply.Size = new System.Drawing.Size(75, 23);
			this.m_apply.TabIndex = 10;
			this.m_apply.Text = "Apply";
			this.m_apply.UseVisualStyleBackColor = true;
			this.m_apply.Click += new System.EventHandler(this.m_validate);
			// 
			// m_yAxisVisible
			// 
			this.m_yAxisVisible.AutoSize = true;
			this.m_yAxisVisible.Location = new System.Drawing.Point(25, 13);
			this.m_yAxisVisible.Name = "m_yAxisVisible";
			this.m_yAxisVisible.Size = new System.Drawing.Size(85, 17);
			this.m_yAxisVisible.TabIndex = 11;
			this.m_yAxisVisible.Text = "Y-Axis Visible";
			this.m_yAxisVisible.UseVisualStyleBackColor = true;
			// 
			// m_trendLineVisible
			// 
			this.m_trendLineVisible.AutoSize = true;
			this.m_trendLineVisible.Location = new System.Drawing.Point(25, 36);
			this.m_trendLineVisible.Name = "m_trendLineVisible";
			this.m_trendLineVisible.Size = new System.Drawing.Size(99, 17);
			this.m_trendLineVisible.TabIndex = 12;
			this.m_trendLineVisible.Text = "Trend Line Visible";
			this.m_trendLineVisible.UseVisualStyleBackColor = true;
			// 
			// m_bottom
			// 
			this.m_bottom.Controls.Add(this.m_apply);
			this.m_bottom.Controls.Add(this.m_ok);
			this.m_bottom.Controls.Add(this.m_cancel);
			this.m_bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_bottom.Location = new System.Drawing.Point(0, 229);
			this.m_bottom.Name = "m_bottom";
			this.m_bottom.Size = new System.Drawing.Size(289, 50);
			this.m_bottom.TabIndex = 13;
			// 
			// m_middle
			// 
			this.m_middle.Controls.Add(this.m_selectColor);
			this.m_middle.Controls.Add(this.m_color);
			this.m_middle.Controls.Add(this.m_trendLineVisible);
			this.m_middle.Controls.Add(this.m_yAxisVisible);
			this.m_middle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_middle.Location = new System.Drawing.Point(0, 122);
			this.m_middle.Name = "m_middle";
			this.m_middle.Size = new System.Drawing.Size(289, 107);
			this.m_middle.TabIndex = 14;
			// 
			// m_top
			// 
			this.m_top.Controls.Add(this.m_rangeLabel);
			this.m_top.Controls.Add(this.m_tbMin);
			this.m_top.Controls.Add(this.m_name);
			this.m_top.Controls.Add(this.m_minLabel);
			this.m_top.Controls.Add(this.m_displayLabel);
			this.m_top.Controls.Add(this.m_maxLabel);
			this.m_top.Controls.Add(this.m_tbMax);
			this.m_top.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_top.Location = new System.Drawing.Point(0, 0);
			this.m_top.Name = "m_top";
			this.m_top.Size = new System.Drawing.Size(289, 122);
			this.m_top.TabIndex = 15;
			// 
			// m_rangeLabel
			// 
			this.m_rangeLabel.AutoSize = true;
			this.m_rangeLabel.Location = new System.Drawing.Point(144, 46);
			this.m_rangeLabel.Name = "m_rangeLabel";
			this.m_rangeLabel.Size = new System.Drawing.Size(68, 13);
			this.m_rangeLabel.TabIndex = 10;
			this.m_rangeLabel.Text = "Range";
			// 
			// TrendProperties
			// 
			this.AcceptButton = this.m_ok;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_cancel;
			this.ClientSize = new System.Drawing.Size(289, 279);
			this.Controls.Add(this.m_middle);
			this.Controls.Add(this.m_top);
			this.Controls.Add(this.m_bottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TrendProperties";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Trend Properties";
			this.Load += new System.EventHandler(this.TrendProperties_Load);
			this.m_bottom.ResumeLayout(false);
			this.m_middle.ResumeLayout(false);
			this.m_middle.PerformLayout();
			this.m_top.ResumeLayout(false);
			this.m_top.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Read only in the Load handler, so set it before the form is shown.
		/// </summary>
		public bool ShowMinMaxOnly {
			get {
				return m_showMinMaxOnly;
			}
			set {
				m_showMinMaxOnly = value;
			}
		}
		#endregion
	}
}
