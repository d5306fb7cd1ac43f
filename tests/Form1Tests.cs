/*
 * Drives Form1 only through its controls: each of the 400 cells is a Label at 30-pixel spacing
 * under a Button tagged with the cell's Point, and a missing cover means an opened cell. Each test
 * shows a fresh form, replaces the dealt mines with a known pattern via Mines before any click,
 * then clicks covers and reads label text.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace 单机版扫雷.Tests
{
    public class Form1Tests
    {
        private static Form1 Start()
        {
            var f = new Form1();
            f.Show();
            return f;
        }

        /// <summary>
        /// Only cell covers carry a Point tag, so the restart button is left out.
        /// </summary>
        private static Button[] Covers(Form1 f)
        {
            return f.Controls.OfType<Button>().Where(b => b.Tag is Point).ToArray();
        }

        private static Button Cover(Form1 f, int i, int j)
        {
            // Returns null once the cover at (i, j) has been removed by opening the cell.
            return Covers(f).SingleOrDefault(b => (Point)b.Tag == new Point(i, j));
        }

        private static Label Cell(Form1 f, int i, int j)
        {
            return f.Controls.OfType<Label>().Single(l => l.Location == new Point(i * 30, j * 30));
        }

        /// <summary>Lays a known board: the label's Image is the game's own mine marker.</summary>
        private static void Mines(Form1 f, params Point[] mines)
        {
            foreach (Label l in f.Controls.OfType<Label>())
            {
                // Left and Top divided by 30 give back column and row; every other label gets no
                // image, so no dealt mine remains.
                l.Image = mines.Contains(new Point(l.Left / 30, l.Top / 30)) ? new Bitmap(30, 30) : null;
            }
        }

        [Fact]
        public void StartDealsCoveredBoardAndRestartButton()
        {
            using (var f = Start())
            {
                Assert.Equal(400, Covers(f).Length);
                Assert.Equal(400, f.Controls.OfType<Label>().Count());
                Assert.Contains(f.Controls.OfType<Button>(), b => b.Text == "重新开始");
            }
        }

        [Fact]
        public void ClickShowsMinesAround()
        {
            using (var f = Start())
            {
                // Both mines touch (5,5), one above and one diagonal, so its count is 2.
                Mines(f, new Point(5, 4), new Point(6, 6));
                Cover(f, 5, 5).PerformClick();
                Assert.Null(Cover(f, 5, 5));
                Assert.Equal("2", Cell(f, 5, 5).Text);
            }
        }

        [Fact]
        public void ClickWithNoMineAroundOpensEmptyArea()
        {
            using (var f = Start())
            {
                Point[] wall = Enumerable.Range(0, 20).Select(j => new Point(3, j)).ToArray();
                Mines(f, wall);
                Cover(f, 0, 0).PerformClick();
                Assert.All(Covers(f), b => Assert.True(((Point)b.Tag).X >= 3));
                // With a mine wall at x = 3, opening floods the 60 cells of columns 0 to 2,
                // leaving 400 - 60 = 340 covers; column 2 borders three wall mines, so it shows 3
                // and the spread stops there.
                Assert.Equal(340, Covers(f).Length);
                Assert.Equal("", Cell(f, 0, 10).Text);
                Assert.Equal("3", Cell(f, 2, 10).Text);
            }
        }

        [Fact]
        public void ClickOnMineEndsGameAndDealsNewBoard()
        {
            using (var f = Start())
            {
                Mines(f, new Point(0, 0));
                Label mine = Cell(f, 0, 0);
                Image mineImage = mine.Image;
                Button cover = Cover(f, 0, 0);
                bool shown = false;
                // PerformClick blocks while the game's message box is modal; this timer keeps
                // ticking in that loop, finds the box as the open form other than f and closes it.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o != f);
                    if (box != null)
                    {
                        timer.Stop();
                        shown = true;
                        box.Close();
                    }
                };
                timer.Start();
                Cover(f, 0, 0).PerformClick();
                timer.Dispose();

                Assert.True(shown);
                Assert.DoesNotContain(mine, f.Controls.OfType<Label>());
                Assert.True(mine.IsDisposed && cover.IsDisposed);
                // A disposed Bitmap throws ArgumentException on Width, showing the old board's
                // images were disposed too.
                Assert.Throws<ArgumentException>(() => mineImage.Width);
                Assert.Equal(400, Covers(f).Length);
            }
        }

        [Fact]
        public void RightClickPutsFlagThenTakesItOff()
        {
            using (var f = Start())
            {
                Button b = Cover(f, 7, 7);
                // PerformClick only raises a click, so the protected OnMouseUp is called by
                // reflection to send a right button release.
                MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
                var right = new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0);
                mouseUp.Invoke(b, new object[] { right });
                Assert.NotNull(b.BackgroundImage);
                mouseUp.Invoke(b, new object[] { right });
                Assert.Null(b.BackgroundImage);
                Assert.Same(b, Cover(f, 7, 7));
            }
        }

        [Fact]
        public void RestartButtonDealsNewBoard()
        {
            using (var f = Start())
            {
                Button old = Cover(f, 0, 0);
                Label oldCell = Cell(f, 0, 0);
                f.Controls.OfType<Button>().Single(b => b.Text == "重新开始").PerformClick();
                Assert.DoesNotContain(old, Covers(f));
                // Restart disposes the old labels and covers before dealing a fresh board.
                Assert.True(old.IsDisposed && oldCell.IsDisposed);
                Assert.Equal(400, Covers(f).Length);
            }
        }

        [Fact]
        public void CountAtCornerAndEdgeTakesOffGridAsNoMine()
        {
            using (var f = Start())
            {
                Mines(f, new Point(1, 1), new Point(0, 9), new Point(1, 11));
                Cover(f, 0, 0).PerformClick();
                // (0,0) shows 1, so no flood runs and the cover at (0,10) is still there to click.
                Cover(f, 0, 10).PerformClick();
                Assert.Equal("1", Cell(f, 0, 0).Text);
                // Around (0,10) five cells lie on the grid, and (0,9) and (1,11) are mines.
                Assert.Equal("2", Cell(f, 0, 10).Text);
            }
        }
    }
}
