/*
 * A dialog with twelve check boxes, one for each section of the report. The constructor copies the
 * ReportInclude flags from the shared SETTINGS.CurrentSettings into the boxes, and OK copies the
 * boxes back into the same object. Cancel is bound to DialogResult.Cancel in the designer and has
 * no handler of its own.
 */
using System;
using System.Windows.Forms;

namespace HeatTransmissionApp
{
    public partial class ReportContents_form : Form
    {
        /// <summary>
        /// Создание формы: флажки показывают текущее содержание отчета
        /// </summary>
        public ReportContents_form()
        {
            // The check boxes are created in InitializeComponent, so the assignments below must
            // come after it or they would hit null fields.
            InitializeComponent();

            // Because the flags come from the shared static settings, opening the dialog again
            // shows the last choice that was accepted with OK, not the designer defaults.
            cbInnerTemp.Checked = SETTINGS.CurrentSettings.ReportIncludeInnerTemp;
            cbEnvTemp.Checked = SETTINGS.CurrentSettings.ReportIncludeEnvTemp;
            cbInnerAlpha.Checked = SETTINGS.CurrentSettings.ReportIncludeInnerAlpha;
            cbE.Checked = SETTINGS.CurrentSettings.ReportIncludeE;
            cbS.Checked = SETTINGS.CurrentSettings.ReportIncludeS;
            cbPosition.Checked = SETTINGS.CurrentSettings.ReportIncludePosition;
            cbLayers.Checked = SETTINGS.CurrentSettings.ReportIncludeLayers;
            cbQ.Checked = SETTINGS.CurrentSettings.ReportIncludeQ;
            cbHeatFlow.Checked = SETTINGS.CurrentSettings.ReportIncludeHeatFlow;
            cbOuterAlpha.Checked = SETTINGS.CurrentSettings.ReportIncludeOuterAlpha;
            cbOuterTemp.Checked = SETTINGS.CurrentSettings.ReportIncludeOuterTemp;
            cbDiagram.Checked = SETTINGS.CurrentSettings.ReportIncludeDiagram;
        }

        /// <summary>
        /// ОК - выбранное содержание записывается в настройки; Отмена оставляет их как были
        /// </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            // Each box maps to the flag with the same suffix. A new report section needs a line
            // both here and in the constructor, or its choice would be shown and then lost. bOK
            // has DialogResult OK, so the form closes after this handler returns, and the changed
            // settings reach disk only when Program saves them on exit.
            SETTINGS.CurrentSettings.ReportIncludeInnerTemp = cbInnerTemp.Checked;
            SETTINGS.CurrentSettings.ReportIncludeEnvTemp = cbEnvTemp.Checked;
            SETTINGS.CurrentSettings.ReportIncludeInnerAlpha = cbInnerAlpha.Checked;
            SETTINGS.CurrentSettings.ReportIncludeE = cbE.Checked;
            SETTINGS.CurrentSettings.ReportIncludeS = cbS.Checked;
            SETTINGS.CurrentSettings.ReportIncludePosition = cbPosition.Checked;
            SETTINGS.CurrentSettings.ReportIncludeLayers = cbLayers.Checked;
            SETTINGS.CurrentSettings.ReportIncludeQ = cbQ.Checked;
            SETTINGS.CurrentSettings.ReportIncludeHeatFlow = cbHeatFlow.Checked;
            SETTINGS.CurrentSettings.ReportIncludeOuterAlpha = cbOuterAlpha.Checked;
            SETTINGS.CurrentSettings.ReportIncludeOuterTemp = cbOuterTemp.Checked;
            SETTINGS.CurrentSettings.ReportIncludeDiagram = cbDiagram.Checked;
        }
    }
}
