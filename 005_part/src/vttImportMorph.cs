/*
 * Plugin entry that imports tracking data into a morphing object through the link dialog.
 */
using prPlugin;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using System.Drawing.Imaging;
using vttImportMorph;


namespace inputPlugin
{
    public class vttImportMorph : prPlugin.prInput
    {
        #region prInput メンバ

        /// <summary>
        /// Refuses unless the active object is a morph, and records the morph only on OK. The
        /// shared dx_control is disposed after the dialog closes so a later call can create a new
        /// one. Returns true only on OK.
        /// </summary>
        public bool CallInput(prSendEvent eventSender)
        {
            int targetObj = eventSender.ActiveObject;

            if (eventSender.GetObjectType(targetObj) != evObject.Morph)
            {
                MessageBox.Show("モーフィングオブジェクトが選択されていません。");
                return false;
            }

            linkDialog dialog = new linkDialog(eventSender);

            DialogResult ret = dialog.ShowDialog();
            if (ret == DialogResult.OK)
            {
                dialog.RecMorph();
            }
            dialog.Dispose();

            if (dx_control.Instance != null)
            {
                dx_control.Instance.Dispose();
            }

            return ret == DialogResult.OK;
        }

        public string Help
        {
            get { return "トラッキングデータをモーフィングへインポート"; }
        }

        public string Name
        {
            get { return "トラッキングデータ→モーフィング"; }
        }

        #endregion
    }
}
