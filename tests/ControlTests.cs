/*
 * Builds owner-drawn controls on ChatTests' window thread and checks button placement and the
 * memory cost of repeated panel painting.
 */
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CalnoBex.Controls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's owner-drawn controls, built and painted on the tests' window thread.
    /// </summary>
    public class ControlTests
    {
        [Fact]
        public void SendTextButtons_SetNextControl_MovesTheNextButton()
        {
            ChatTests.OnUi(() =>
            {
                var first = new SendTextControlButton(null, new Rectangle(0, 0, 60, 20));
                var next = new SendTextControlButton(null, first.CreateNext(5));
                var buttons = new SendTextControlContainer(null, 5);
                buttons.Add(first);
                buttons.Add(next);

                // With first at X 0 and width 60, SetNextControl(10, 5) must leave next at X 75.
                first.SetNextControl(10, 5);
                Assert.Equal(75, next.Rect.X);
            });
        }

        [Fact]
        public void ContractionPanel_RepaintsWithButtonImage_WithoutKeepingABitmapPerPaint()
        {
            ChatTests.OnUi(() =>
            {
                var panel = new ContractionPanel { BtnImage = new Bitmap(1000, 2000) };
                // OnPaint is protected, so it is called through reflection directly on Panel1.
                var paint = typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic);
                using (var canvas = new Bitmap(1100, 40))
                using (var g = Graphics.FromImage(canvas))
                {
                    var process = Process.GetCurrentProcess();
                    long before = process.WorkingSet64;
                    for (int i = 0; i < 100; i++)
                        paint.Invoke(panel.Panel1, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 1100, 40)) });
                    // Refresh re-reads the process figures. Keeping the 4 MB copies from 100
                    // paints would add about 400 MB, so the 200 MB bound passes only if they are
                    // released.
                    process.Refresh();
                    //each paint copies one 1000x1000 half of the image (4 MB)
                    Assert.InRange(process.WorkingSet64 - before, long.MinValue, 200L << 20);
                }
                panel.Dispose();
            });
        }
    }
}
