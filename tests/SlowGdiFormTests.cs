/*
 * Tests SlowGdiForm through xunit by rendering it offscreen, raising an idle pass, and checking
 * that it can be collected after closing. The Paint helper draws the form's client area into a
 * bitmap that the first test samples pixel by pixel.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SlowGdi {
    public class SlowGdiFormTests {
        static Bitmap Paint (SlowGdiForm form) {
            var bitmap = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
            form.DrawToBitmap(bitmap, new Rectangle(Point.Empty, form.ClientSize));
            return bitmap;
        }

        [Fact]
        public void PaintStretchesFreshNoiseOverTheWholeClientArea () {
            using (var form = new SlowGdiForm { ClientSize = new Size(600, 400) }) {
                var first = Paint(form);
                var second = Paint(form);
                // Each corner is a 4x4 block, and 596 is the last start that keeps it inside the
                // 600x400 area; more than four distinct colors among the 16 pixels counts as
                // noise.
                foreach (var corner in new[] { new Point(0, 0), new Point(596, 0), new Point(0, 396), new Point(596, 396) }) {
                    var block = from x in Enumerable.Range(corner.X, 4) from y in Enumerable.Range(corner.Y, 4) select first.GetPixel(x, y);
                    Assert.True(block.Distinct().Count() > 4, "no noise at " + corner);
                }
                // Two paints are expected to differ at the centre, so the noise must be
                // regenerated on each paint.
                Assert.NotEqual(first.GetPixel(300, 200), second.GetPixel(300, 200));
            }
        }

        [Fact]
        public void IdlePassQueuesARepaint () {
            using (var form = new SlowGdiForm()) {
                form.Show();
                var invalidated = false;
                form.Invalidated += (sender, e) => invalidated = true;
                Application.RaiseIdle(EventArgs.Empty);
                Assert.True(invalidated);
            }
        }

        static WeakReference ShowAndClose () {
            var form = new SlowGdiForm();
            form.Show();
            form.Close();
            Assert.True(form.IsDisposed);
            // The form is created and held only inside this helper, so once it returns nothing but
            // the weak reference points to it during collection.
            return new WeakReference(form);
        }

        [Fact]
        public void ClosingDisposesAndReleasesTheForm () {
            var form = ShowAndClose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.False(form.IsAlive, "the closed form is still referenced");
        }
    }
}
