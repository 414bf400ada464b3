/*
 * A TextBox that starts disabled, double-buffered and opaque, with black text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ESMon2018 {
    class InfoTextBox : TextBox {
        public InfoTextBox() {                  // コンストラクタ
            DoubleBuffered = true;              // ダブルバッファ描画有効
            SetStyle(ControlStyles.Opaque, true);
            Enabled = false;

            ForeColor = Color.Black;
        }

        //*******************************************
        // ブランク背景色を描いている時のForeColor   *
        //*******************************************
        protected override void OnPaintBackground(PaintEventArgs pevent) {
            // Does not call the base handler, and resets ForeColor to black on every background
            // paint.
            ForeColor = Color.Black;
        }
    }
}
