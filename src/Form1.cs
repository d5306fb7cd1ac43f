/*
 * Runs a 20 by 20 minesweeper board in a single WinForms window. Each cell is a Label that may
 * carry the mine image, covered by a Button at the same spot whose Tag holds its grid Point. A
 * left click removes the cover and either ends the game or calls CheckLable, and a right click
 * toggles a flag picture. CheckLable uses GetCount to count safe neighbours, then either writes
 * the mine count or, for a cell with no adjacent mine, uncovers its ring through RemoveButton and
 * spreads through Recursion. ReStart tears every control down and rebuilds the board in the
 * constructor's order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace 单机版扫雷
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Grid size; the 2D arrays are sized from these, while labelsInOrder and nums in
        /// CreateLable are fixed at 400, which equals 20 by 20.
        /// </summary>
        private const int Xcount = 20;
        private const int Ycount = 20;


        public Form1()
        {
            InitializeComponent();
            // Buttons are added before labels; WinForms draws earlier-added controls in front, so
            // each button hides its label until it is removed.
            AddButton();
            CreateLable();
        }

        /// <summary>
        /// 创建20*20按钮
        /// </summary>
        private void AddButton()
        {
            for (int i = 0; i < Xcount; i++)
            {
                for (int j = 0; j < Ycount; j++)
                {
                    Button b = new Button();
                    b.Click += btn_Click;
                    b.MouseUp += btn_MouseUp;
                    // Cell (i, j) sits at pixel (30i, 30j), for example (3, 5) at (90, 150), the
                    // same spot CreateLable gives its label.
                    b.Location = new Point(i * 30, 30 * j);
                    b.Size = new Size(30, 30);
                    this.Controls.Add(b);
                    // The Tag carries the grid coordinates so btn_Click can find the cell without
                    // searching.
                    b.Tag = new Point(i, j);
                    buttons[i, j] = b;
                }
            }
        }

        /// <summary>
        /// 添加旗帜
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a right-button release toggles the flag; the flag picture is not read by any
            // game logic, only disposed by ReStart.
            if (e.Button == MouseButtons.Right)
            {
                Button b = (Button)sender;
                if (b.BackgroundImage == null)
                {
                    b.BackgroundImage = Properties.Resources.挖雷工兵;
                }
                else
                {
                    b.BackgroundImage = null;
                }
            }
        }

        /// <summary>
        /// 创建地雷
        /// </summary>
        private void CreateLable()
        {
            int[] nums = new int[400];
            Random r = new Random();

            for (int i = 0; i < 400; i++)
            {
                // r.Next(1, 400) returns 1 to 399, so each cell has a 39 in 399 chance of falling
                // below 40; the mine count is about 39 on average and varies from one board to the
                // next.
                nums[i] = r.Next(1, 400);
            }
            for (int i = 0; i < Xcount; i++)
            {
                for (int j = 0; j < Ycount; j++)
                {
                    Label lb = new Label();
                    lb.Location = new Point(i * 30, 30 * j);
                    lb.Size = new Size(30, 30);
                    lb.BorderStyle = BorderStyle.Fixed3D;
                    this.Controls.Add(lb);
                    labels[i, j] = lb;
                    // labelsInOrder is filled column by column, so index i is cell (i / 20, i % 20).
                    labelsInOrder[indexOfLable] = lb;
                    indexOfLable++;
                }
            }
            // A non-null Image is the only mine marker, and btn_Click, GetCount, CheckLable and
            // RemoveButton all test it; for example nums[25] = 12 puts a mine on cell (1, 5).
            for (int i = 0; i < nums.Length; i++)
            {
                if (nums[i] < 40)
                {
                    labelsInOrder[i].Image = Properties.Resources.标准地雷;
                }
            }
        }

        private Label[,] labels = new Label[Xcount, Ycount];
        private Label[] labelsInOrder = new Label[400];

        private Button[,] buttons = new Button[Xcount, Ycount];
        /// <summary>
        /// Next free slot in labelsInOrder; each build raises it to 400.
        /// </summary>
        private int indexOfLable = 0;

        /// <summary>
        /// x and y hold the last clicked cell; num and nonMineCount are scratch values shared
        /// across recursive CheckLable and GetCount calls, so each is read right after it is set.
        /// </summary>
        private int x = 0;
        private int y = 0;
        private int num = 0;
        private int nonMineCount = 0;


        /// <summary>
        /// 按下按钮时 检查是否是地雷
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            // Removing the cover exposes the label underneath before the mine test.
            this.Controls.Remove(b);
            Point p = (Point)b.Tag;
            x = p.X;
            y = p.Y;
            // A mine ends the game, and ReStart rebuilds everything, so no further checking
            // happens.
            if (labels[x, y].Image != null)
            {
                MessageBox.Show("游戏结束，果然是踩雷高手");
                ReStart();
            }
            else
                CheckLable(x, y);
        }

        /// <summary>
        /// 检查格子 如果其周围有一个有地雷 就显示其个数，周围没有地雷就检查周围格子内容
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void CheckLable(int x, int y)
        {
            // Neighbour walks can pass coordinates off the board; those are ignored here.
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                num = 0;
                num = GetCount(x, y);
                // Eight safe neighbours means no adjacent mine, with off-board positions counted
                // as safe.
                if (num == 8)
                {
                    num = 0;
                    // Tag 0 marks the cell as expanded; an unvisited cell still holds its Point,
                    // whose string is never "0", so a cell spreads only once and the recursion
                    // ends.
                    string oldTag = buttons[x, y].Tag.ToString();
                    buttons[x, y].Tag = 0;

                    if (labels[x, y].Image == null && oldTag != "0")
                    {
                        // The walk visits (x+1,y), (x+1,y+1), (x,y+1), (x-1,y+1), (x-1,y),
                        // (x-1,y-1), (x,y-1), (x+1,y-1) and removes each cover; x and y are
                        // parameters here, so the caller's values are unaffected.
                        x++;
                        RemoveButton(x, y);
                        y++;
                        RemoveButton(x, y);
                        x--;
                        RemoveButton(x, y);
                        x--;
                        RemoveButton(x, y);
                        y--;
                        RemoveButton(x, y);
                        y--;
                        RemoveButton(x, y);
                        x++;
                        RemoveButton(x, y);
                        x++;
                        RemoveButton(x, y);
                        if (oldTag != "0")
                        {
                            num = 0;
                            // The walk ends at (x+1, y-1), which is where Recursion's own ring
                            // starts, so Recursion checks the same eight neighbours of the opened
                            // cell.
                            Recursion(x, y);
                        }
                    }
                }
                else
                {
                    if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
                    {
                        // num counts safe neighbours, so 8 - num is the number of adjacent mines;
                        // GetCount returning 6 shows "2".
                        labels[x, y].Text = (8-num).ToString();
                        num = 0;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            
        }

        /// <summary>
        /// 递归函数，检查周围格子
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void Recursion(int x, int y)
        {
            // Starting at (x+1, y-1) of the opened cell, the steps +y, +y, -x, -x, -y, -y, +x
            // trace the full ring around it.
            CheckLable(x, y);
            y += 1;
            CheckLable(x, y);
            y += 1;
            CheckLable(x, y);
            x -= 1;
            CheckLable(x, y);
            x -= 1;
            CheckLable(x, y);
            y -= 1;
            CheckLable(x, y);
            y -= 1;
            CheckLable(x, y);
            x += 1;
            CheckLable(x, y);
        }

        /// <summary>
        /// 移除不是地雷的按钮
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void RemoveButton(int x, int y)
        {
            // Off-board positions are skipped, and mine cells keep their cover.
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                if (labels[x, y].Image == null)
                {
                    this.Controls.Remove(buttons[x, y]);
                }
            }
        }

        /// <summary>
        /// 获取一个格子的周围格子中不是地雷的个数
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private int GetCount(int x, int y)
        {

            // The ring starts at (x+1, y) in the same order as CheckLable's walk, and off-board
            // positions count as safe so edge cells can still reach 8; for corner (0,0) with a
            // mine at (1,1), five off-board plus (1,0) and (0,1) give 7, shown as "1".
            nonMineCount = 0;

            x += 1;
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                if (labels[x, y].Image == null)
                {
                    nonMineCount++;
                }
            }
            else
            {
                nonMineCount++;
            }
            y += 1;
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                if (labels[x, y].Image == null)
                {
                    nonMineCount++;
                }
            }
            else
            {
                nonMineCount++;
            }
            x -= 1;
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                if (labels[x, y].Image == null)
                {
                    nonMineCount++;
                }
            }
            else
            {
                nonMineCount++;
            }
            x -= 1;
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                if (labels[x, y].Image == null)
                {
                    nonMineCount++;
                }
            }
            else
            {
                nonMineCount++;
            }
            y -= 1;
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                if (labels[x, y].Image == null)
                {
                    nonMineCount++;
                }
            }
            else
            {
                nonMineCount++;
            }
            y -= 1;
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                if (labels[x, y].Image == null)
                {
                    nonMineCount++;
                }
            }
            else
            {
                nonMineCount++;
            }
            x += 1;
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                if (labels[x, y].Image == null)
                {
                    nonMineCount++;
                }
            }
            else
            {
                nonMineCount++;
            }
            x += 1;
            if (x < Xcount && x >= 0 && y >= 0 && y < Ycount)
            {
                if (labels[x, y].Image == null)
                {
                    nonMineCount++;
                }
            }
            else
            {
                nonMineCount++;
            }
            return nonMineCount;
        }

        /// <summary>
        /// 重新开始游戏
        /// </summary>
        public void ReStart()
        {
            // Clearing also removes the restart button, so InitializeComponent runs again to
            // recreate it. indexOfLable must be back at 0 before CreateLable refills labelsInOrder.
            this.Controls.Clear();
            // Clear only removes; the old board's controls and bitmaps, the covers already
            // clicked away included, are disposed here so their handles are not kept.
            foreach (Button b in buttons)
            {
                if (b.BackgroundImage != null)
                {
                    b.BackgroundImage.Dispose();
                }
                b.Dispose();
            }
            foreach (Label lb in labels)
            {
                if (lb.Image != null)
                {
                    lb.Image.Dispose();
                }
                lb.Dispose();
            }
            this.btnReStart.Dispose();
            this.InitializeComponent();
            // Shared scratch state goes back to its starting values before the new board is built.
            nonMineCount = 0;
            x = 0;
            y = 0;
            indexOfLable = 0;
            num = 0;
            // The board is rebuilt in constructor order, so the covers again sit in front of the
            // labels.
            AddButton();
            CreateLable();
        }

        /// <summary>
        /// Wired to the restart button's Click by InitializeComponent.
        /// </summary>
        private void btnReStart_Click(object sender, EventArgs e)
        {
            ReStart();
        }
    }
}
