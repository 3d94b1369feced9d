/*
 * Shows full-window random noise: every paint fills a 512×512 integer buffer with random values,
 * copies it into a bitmap and stretches that bitmap over the client area. An idle handler
 * invalidates the form again and again, so frames keep coming. Disposal releases the bitmap and
 * unhooks the handler.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SlowGdi {
    public partial class SlowGdiForm : Form {
        Random RandomSource;
        /// <summary>
        /// One Int32 per pixel, 262,144 entries, so one Marshal.Copy fills the whole locked bitmap.
        /// </summary>
        Int32[] RandomPixels;
        Bitmap RandomBitmap;

        public SlowGdiForm () {
            RandomSource = new Random();
            RandomPixels = new Int32[512 * 512];
            RandomBitmap = new Bitmap(512, 512);

            InitializeComponent();

            // The bitmap covers the whole client area, so background erasing is skipped.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.Disposed += (sender, e) => RandomBitmap.Dispose();

            // Each idle pass queues another paint, so redrawing never stops until the form is disposed.
            EventHandler idle = (sender, e) => Invalidate();
            Application.Idle += idle;
            // Application.Idle is static, so this unhook is what stops invalidation after
            // disposal.
            this.Disposed += (sender, e) => Application.Idle -= idle;
        }

        protected override void OnPaint (PaintEventArgs e) {
            for (int i = 0; i < RandomPixels.Length; i++) {
                RandomPixels[i] = RandomSource.Next();
            }

            // Format32bppRgb ignores each value's high byte, so only the low 24 random bits set
            // the colour.
            var lockedBits = RandomBitmap.LockBits(new Rectangle(0, 0, 512, 512), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            Marshal.Copy(RandomPixels, 0, lockedBits.Scan0, RandomPixels.Length);
            RandomBitmap.UnlockBits(lockedBits);

            e.Graphics.DrawImage(RandomBitmap, 0, 0, ClientSize.Width, ClientSize.Height);
        }
    }
}
