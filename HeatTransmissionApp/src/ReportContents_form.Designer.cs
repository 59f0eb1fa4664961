namespace HeatTransmissionApp
{
    partial class ReportContents_form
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
            this.cbInnerTemp = new System.Windows.Forms.CheckBox();
            this.cbEnvTemp = new System.Windows.Forms.CheckBox();
            this.cbInnerAlpha = new System.Windows.Forms.CheckBox();
            this.cbE = new System.Windows.Forms.CheckBox();
            this.cbS = new System.Windows.Forms.CheckBox();
            this.cbPosition = new System.Windows.Forms.CheckBox();
            this.cbLayers = new System.Windows.Forms.CheckBox();
            this.cbQ = new System.Windows.Forms.CheckBox();
            this.cbHeatFlow = new System.Windows.Forms.CheckBox();
            this.cbOuterAlpha = new System.Windows.Forms.CheckBox();
            this.cbOuterTemp = new System.Windows.Forms.CheckBox();
            this.cbDiagram = new System.Windows.Forms.CheckBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.cbInnerTemp.AutoSize = true;
            this.cbInnerTemp.Location = new System.Drawing.Point(12, 12);
            this.cbInnerTemp.Name = "cbInnerTemp";
            this.cbInnerTemp.TabIndex = 0;
            this.cbInnerTemp.Text = "Температура в рабочем пространстве";
            this.cbEnvTemp.AutoSize = true;
            this.cbEnvTemp.Location = new System.Drawing.Point(12, 35);
            this.cbEnvTemp.Name = "cbEnvTemp";
            this.cbEnvTemp.TabIndex = 1;
            this.cbEnvTemp.Text = "Температура окружающей среды";
            this.cbInnerAlpha.AutoSize = true;
            this.cbInnerAlpha.Location = new System.Drawing.Point(12, 58);
            this.cbInnerAlpha.Name = "cbInnerAlpha";
            this.cbInnerAlpha.TabIndex = 2;
            this.cbInnerAlpha.Text = "Коэффициент теплоотдачи от внутренней стенки";
            this.cbE.AutoSize = true;
            this.cbE.Location = new System.Drawing.Point(12, 81);
            this.cbE.Name = "cbE";
            this.cbE.TabIndex = 3;
            this.cbE.Text = "Степень черноты внешней поверхности";
            this.cbS.AutoSize = true;
            this.cbS.Location = new System.Drawing.Point(12, 104);
            this.cbS.Name = "cbS";
            this.cbS.TabIndex = 4;
            this.cbS.Text = "Площадь поверхности";
            this.cbPosition.AutoSize = true;
            this.cbPosition.Location = new System.Drawing.Point(12, 127);
            this.cbPosition.Name = "cbPosition";
            this.cbPosition.TabIndex = 5;
            this.cbPosition.Text = "Положение поверхности";
            this.cbLayers.AutoSize = true;
            this.cbLayers.Location = new System.Drawing.Point(12, 150);
            this.cbLayers.Name = "cbLayers";
            this.cbLayers.TabIndex = 6;
            this.cbLayers.Text = "Слои";
            this.cbQ.AutoSize = true;
            this.cbQ.Location = new System.Drawing.Point(12, 173);
            this.cbQ.Name = "cbQ";
            this.cbQ.TabIndex = 7;
            this.cbQ.Text = "Величина тепловых потерь";
            this.cbHeatFlow.AutoSize = true;
            this.cbHeatFlow.Location = new System.Drawing.Point(12, 196);
            this.cbHeatFlow.Name = "cbHeatFlow";
            this.cbHeatFlow.TabIndex = 8;
            this.cbHeatFlow.Text = "Плотность теплового потока";
            this.cbOuterAlpha.AutoSize = true;
            this.cbOuterAlpha.Location = new System.Drawing.Point(12, 219);
            this.cbOuterAlpha.Name = "cbOuterAlpha";
            this.cbOuterAlpha.TabIndex = 9;
            this.cbOuterAlpha.Text = "Коэффициент теплоотдачи от внешней поверхности";
            this.cbOuterTemp.AutoSize = true;
            this.cbOuterTemp.Location = new System.Drawing.Point(12, 242);
            this.cbOuterTemp.Name = "cbOuterTemp";
            this.cbOuterTemp.TabIndex = 10;
            this.cbOuterTemp.Text = "Температура внешней стенки";
            this.cbDiagram.AutoSize = true;
            this.cbDiagram.Location = new System.Drawing.Point(12, 265);
            this.cbDiagram.Name = "cbDiagram";
            this.cbDiagram.TabIndex = 11;
            this.cbDiagram.Text = "График распределения температур";
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(196, 298);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(104, 27);
            this.bOK.TabIndex = 12;
            this.bOK.Text = "ОК";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(306, 298);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(104, 27);
            this.bCancel.TabIndex = 13;
            this.bCancel.Text = "Отмена";
            this.bCancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(422, 337);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.cbDiagram);
            this.Controls.Add(this.cbOuterTemp);
            this.Controls.Add(this.cbOuterAlpha);
            this.Controls.Add(this.cbHeatFlow);
            this.Controls.Add(this.cbQ);
            this.Controls.Add(this.cbLayers);
            this.Controls.Add(this.cbPosition);
            this.Controls.Add(this.cbS);
            this.Controls.Add(this.cbE);
            this.Controls.Add(this.cbInnerAlpha);
            this.Controls.Add(this.cbEnvTemp);
            this.Controls.Add(this.cbInnerTemp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReportContents_form";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Содержание отчета";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbInnerTemp;
        private System.Windows.Forms.CheckBox cbEnvTemp;
        private System.Windows.Forms.CheckBox cbInnerAlpha;
        private System.Windows.Forms.CheckBox cbE;
        private System.Windows.Forms.CheckBox cbS;
        private System.Windows.Forms.CheckBox cbPosition;
        private System.Windows.Forms.CheckBox cbLayers;
        private System.Windows.Forms.CheckBox cbQ;
        private System.Windows.Forms.CheckBox cbHeatFlow;
        private System.Windows.Forms.CheckBox cbOuterAlpha;
        private System.Windows.Forms.CheckBox cbOuterTemp;
        private System.Windows.Forms.CheckBox cbDiagram;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
    }
}
