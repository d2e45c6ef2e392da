/*
 * Splits a finished typing session into segments, computes speed, keystroke rate and code length
 * for each, and can draw the results as a shareable image. SetSource stores the per-word records
 * and the typed text, then starts an asynchronous run that ends in Go. Go first searches the text
 * for category headings such as 单字：, maps each heading's text range onto the records and totals
 * them. If no heading is found, it splits the records into five equal parts instead. Only segments
 * with a keystroke rate above 0.0001 reach CurrentResult and the completion event, and GetShareBmp
 * draws from CurrentResult afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Data;

namespace DalneTo.Model.SpeedPointModel
{
    public class SpeedPointModel : TyExcute<List<SpeedPointEntity>>, ISpeedPointModel
    {
        /// <summary>
        /// Per-word records in typing order. FindSource relies on their Start offsets rising so it
        /// can compare them with text positions.
        /// </summary>
        public List<TypeReportData> Source { get; set; }

        /// <summary>
        /// 查找速度分界点的分段依据，现在规定如果找不到点分段依据，则默认从第一段开始往后查5个分界点，
        /// </summary>
        public List<SpeedPointEntity> FindFlag { get; set; }

        /// <summary>
        /// The typed text that headings are searched in. Its character positions are compared with
        /// record Start values.
        /// </summary>
        protected string Text { get; set; }

        /// <summary>
        /// Null until a run completes. An empty SetSource call leaves the previous value untouched.
        /// </summary>
        public List<SpeedPointEntity> CurrentResult { get; private set; }

        public SpeedPointModel()
        {
            Source = new List<TypeReportData>();
        }
        /// <summary>
        /// A null or empty source completes at once with a null result and a prompt message, and no
        /// run is started.
        /// </summary>
        public void SetSource(List<TypeReportData> source, string sourceText)
        {
            Source = source;
            Text = sourceText;
            if (Source == null || Source.Count == 0)
            {
                RaiseAsynCompleted(new TyEventArgs<List<SpeedPointEntity>>(null, null)
                {
                    Message = "您还没有跟打，请跟打后再查看"
                });
                return;
            }
            Asyn();
        }

        /// <summary>
        /// Returns null until a run has produced results. Rows are 50 px high: a header, a user
        /// row, one row per segment and a footer. With 3 segments the image is 300 × (3+3)*50 = 300
        /// px.
        /// </summary>
        public Bitmap GetShareBmp()
        {
            Bitmap bmp = null;
            if (CurrentResult != null)
            {
                var count = CurrentResult.Count; //除了表头和结尾
                bmp = new Bitmap(300, (count + 3) * 50);
                var dateFont = new Font("微软雅黑,Arial", 8f);
                var titleFont = new Font("微软雅黑", 12f);
                var normalFont = new Font("微软雅黑", 8f);
                var normalFont2 = new Font("微软雅黑", 9f);
                var valueBrush = new SolidBrush(Color.FromArgb(159, 159, 159));
                var now = DateTime.Now.ToString("yyyy-MM-dd");
                using (var g = Graphics.FromImage(bmp))
                {
                    var textSize = TextRenderer.MeasureText(g, now, dateFont);
                    g.DrawImage(Properties.Resources.SpeedTitle, new Rectangle(0, 0, bmp.Width, 50), new Rectangle(0, 0, bmp.Width, 50), GraphicsUnit.Pixel); //微标
                    g.DrawString(now, dateFont, Brushes.White, bmp.Width - textSize.Width - 10, 25 - textSize.Height / 2);
                    int y = 50;
                    DrawOne(y, bmp.Width, g);
                    Rectangle ico = new Rectangle(10, y + 8, 34, 34);
                    var userIcoPath = GlobalModel.Instance.Config.UserIcoPath;
                    if (!String.IsNullOrWhiteSpace(userIcoPath) && File.Exists(userIcoPath))
                    {
                        using (var userIco = new Bitmap(userIcoPath))
                        {
                            g.DrawImage(userIco, ico);
                        }
                    }
                    else
                    {
                        // With no usable user icon file, a 20×21 cut from the title resource is
                        // drawn inside the icon box instead.
                        g.DrawImage(Properties.Resources.SpeedTitle, new Rectangle(ico.X + 7, ico.Y + 6, 20, 21), new Rectangle(67, 57, 20, 21), GraphicsUnit.Pixel);
                    }
                    // In both cases a 34×34 region of the same resource is then drawn over the
                    // icon box.
                    g.DrawImage(Properties.Resources.SpeedTitle, ico, new Rectangle(1, 50, 34, 34), GraphicsUnit.Pixel);
                    var titleBrush = new SolidBrush(Color.FromArgb(150, 156, 178));
                    var labelBrush = new SolidBrush(Color.FromArgb(202, 202, 202));
                    var userName = CommonHelper.GetUserName();
                    // Names longer than 5 characters are cut to 5 plus "...", and the article
                    // title below is cut to 10.
                    userName = userName.Length > 5 ? userName.Substring(0, 5) + "..." : userName;
                    DrawText(userName, titleFont, titleBrush, tSize => new Point()
                    {
                        X = 46,
                        Y = (int)(y + 25 - tSize.Height / 2)
                    }, g);

                    var title = TypeData.Instance.TypeInfo.Title;
                    if (title.Length > 10)
                    {
                        title = title.Substring(0, 10) + "...";
                    }
                    var article = ToolModel.Instance.GetArticleCount(TypeData.Instance.TypeInfo.Text.Length);
                    DrawText("《" + title + "》  " + article + "字 " + TypeData.Instance.TypeInfo.HashCode, normalFont2, titleBrush, tSize => new Point()
                       {
                           X = 105,
                           Y = (int)(y + 25 - tSize.Height / 2)
                       }, g);
                    foreach (var item in CurrentResult)
                    {
                        var text = item.FlagName;
                        // Each segment row sits 50 px below the previous one, starting right after
                        // the user row.
                        y += 50;
                        DrawOne(y, bmp.Width, g);
                        var titleSize = TextRenderer.MeasureText(text, titleFont);

                        g.DrawString(text, titleFont, titleBrush, 46, y + 25 - titleSize.Height / 2 - 1);
                        g.DrawImage(Properties.Resources.SpeedTitle, new Rectangle(20, y + 17, 14, 15), new Rectangle(44, 60, 14, 15), GraphicsUnit.Pixel); //微标
                        var jtY = 11 + y;
                        //速度
                        var jtX = 105;
                        g.DrawString("速度", normalFont, labelBrush, 106, jtY);
                        // Labels sit at x 106, 156, 210 and 262. Each value is centred one line
                        // below at jtX+20, +70, +124 and +176 (125, 175, 229 and 281).
                        DrawText(item.Speed.ToString("0.00"), normalFont2, valueBrush, tSize => new Point()
                        {
                            X = (int)(jtX + 20 - (tSize.Width) / 2),
                            Y = jtY + 12
                        }, g);
                        //击键
                        g.DrawString("击键", normalFont, labelBrush, 156, jtY);
                        DrawText(item.Jj.ToString("0.00"), normalFont2, valueBrush, tSize => new Point()
                        {
                            X = (int)(jtX + 70 - (tSize.Width) / 2),
                            Y = jtY + 12
                        }, g);
                        //码长
                        g.DrawString("码长", normalFont, labelBrush, 210, jtY);
                        DrawText(item.Mc.ToString("0.00"), normalFont2, valueBrush, tSize => new Point()
                        {
                            X = (int)(jtX + 124 - (tSize.Width) / 2),
                            Y = jtY + 12
                        }, g);
                        //字数
                        g.DrawString("字数", normalFont, labelBrush, 262, jtY);
                        // The character count is the length of the segment's concatenated words.
                        DrawText(item.Text.Length.ToString(), normalFont2, valueBrush, tSize => new Point()
                        {
                            X = (int)(jtX + 176 - (tSize.Width) / 2),
                            Y = jtY + 12
                        }, g);
                    }
                    // Footer row below the last segment.
                    y += 50;
                    DrawOne(y, bmp.Width, g);
                    DrawText("speedtype.example", normalFont2, valueBrush, tSize => new Point()
                    {
                        Y = (int)(y + 25 - tSize.Height / 2),
                        X = 20
                    }, g);
                    DrawText(FormInfo.FormTitleAndVersion + " " + FormInfo.LittleVersion, normalFont2, valueBrush, tSize => new Point()
                    {
                        Y = (int)(y + 25 - tSize.Height / 2),
                        X = (int)(bmp.Width - tSize.Width - 15)
                    }, g);
                }
            }
            return bmp;
        }
        /// <summary>
        /// Paints one 50 px row with a vertical gradient and a separator line on its last pixel
        /// row, y+49.
        /// </summary>
        private void DrawOne(int y, int width, Graphics g)
        {
            using (var backBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, y), new Point(0, y + 50), Color.White, Color.FromArgb(248, 247, 245)))
            using (var linePen = new Pen(Color.FromArgb(229, 229, 228)))
            {
                g.FillRectangle(backBrush, 0, y, width, 50);
                g.DrawLine(linePen, 0, y + 50 - 1, width, y + 50 - 1);
            }
        }
        /// <summary>
        /// The callback gets the measured size, so callers can centre or right-align. For example,
        /// a value 30 px wide centred at 125 is drawn at x 110.
        /// </summary>
        private void DrawText(string text, Font font, SolidBrush sb, Func<SizeF, Point> pos, Graphics g)
        {
            Size tSize = TextRenderer.MeasureText(text, font);
            Point p = pos(tSize);
            g.DrawString(text, font, sb, p.X, p.Y);
        }
        /// <summary>
        /// Reached through Asyn after SetSource has stored the source and text.
        /// </summary>
        protected override void Do()
        {
            Go();
        }
        private void Go()
        {
            // Loads the eight category headings, each followed by a full-width colon. This
            // replaces any FindFlag set from outside.
            ChangeFlag(false);
            bool reallySpeed = false;
            List<SpeedPointEntity> flags = new List<SpeedPointEntity>();
            foreach (var item in FindFlag)
            {
                // Ordinal search, first occurrence only. Start becomes the heading's character
                // index in Text.
                int i = Text.IndexOf(item.FlagName + item.FlagNamePs, StringComparison.Ordinal);
                if (i >= 0)
                {
                    item.Start = i;
                    flags.Add(item);
                    reallySpeed = true;
                }
            }
            // After sorting by position, each segment ends one character before the next heading
            // and the last one ends at Text.Length. With headings at 0 and 120 in a 300-character
            // text, the ranges are 0..119 and 120..300.
            flags = flags.OrderBy(o => o.Start).ToList();
            for (int i = 0; i < flags.Count; i++)
            {
                SpeedPointEntity item = flags[i];
                int pos = i + 1;
                if (pos < flags.Count)
                {
                    item.End = flags[pos].Start - 1;
                }
                else
                {
                    item.End = Text.Length;
                }
            }
            // Records are used in order. Each segment takes records from lastStart up to the last
            // record starting at or before its End, so the first segment also absorbs records
            // typed before its heading. A segment whose FindSource result is -1 keeps its default
            // zero values and is filtered out later.
            var lastStart = 0;
            foreach (var item in flags)
            {
                int first = FindSource(item.End);
                if (first >= 0 && first < Source.Count)
                {
                    CountSource(lastStart, first, item);
                    lastStart = first + 1;
                }
            }
            // Fallback when no heading matched. If headings matched but none produced records,
            // this branch does not run.
            if (!reallySpeed)
            {
                ChangeFlag(true);
                // With 23 records, count is 4 and the parts are 0-3, 4-7, 8-11, 12-15 and 16-22,
                // the last taking the remainder. With 3 records, count is 1 and the 4th and 5th
                // parts get the empty range 3..2. That gives zero time and a NaN rate, which the
                // filter below drops.
                var count = Math.Max(Source.Count / FindFlag.Count, 1);
                var begin = 0;
                foreach (var item in FindFlag)
                {
                    var end = begin + count - 1;
                    if (end >= Source.Count || item == FindFlag[FindFlag.Count - 1])
                    {
                        end = Source.Count - 1;
                    }
                    CountSource(begin, end, item);
                    begin = end + 1;
                }
                flags = FindFlag;
            }
            CommonState = CommonState.Completed;
            // Drops segments that got no keystrokes, or whose rate is NaN because of zero time,
            // since NaN fails the comparison.
            CurrentResult = flags.FindAll(o => o.Jj > 0.0001);
            RaiseAsynCompleted(new TyEventArgs<List<SpeedPointEntity>>(CurrentResult, null));
        }
        /// <summary>
        /// Totals an inclusive range of records. For 120 characters, 300 keystrokes and 60 s: Speed
        /// = 120*60/60 = 120 per minute, Jj = 300/60 = 5 per second, Mc = 300/120 = 2.5 keys per
        /// character. Start and End are then overwritten with the record indices in place of text
        /// positions.
        /// </summary>
        private void CountSource(int lastStart, int first, SpeedPointEntity point)
        {
            int kickTimes = 0;
            double useTime = 0;
            string word = "";
            for (int i = lastStart; i <= first; i++)
            {
                var sItem = Source[i];
                kickTimes += sItem.Kicks;
                useTime += sItem.UseTime.TotalSeconds;
                word += sItem.Word;
            }
            point.Speed = ((word.Length * 60) / useTime); //速度
            point.Jj = ((kickTimes * 1.0) / useTime); //击键
            point.Mc = ((kickTimes * 1.0) / word.Length); //码长
            point.TotalKickTimes = kickTimes;
            point.UseTime = useTime.ToString("0.00");
            point.Text = word;
            point.Start = lastStart;
            point.End = first;
        }

        /// <summary>
        /// Returns the index of the last record whose Start is at or before end. For Starts 0, 5
        /// and 12 with end 10, the result is 1. It returns -1 when the first record already lies
        /// beyond end, and Count-1 when every record is within.
        /// </summary>
        private int FindSource(int end)
        {
            int i = -1;
            foreach (var item in Source)
            {
                if (item.Start > end)
                {
                    return i;
                }
                i++;
            }
            return i;
        }

        /// <summary>
        /// True selects the five numbered-part names with no suffix, used by the fallback split.
        /// False selects the eight category headings searched for in Text.
        /// </summary>
        private void ChangeFlag(bool isNormal)
        {
            if (isNormal)
            {
                FindFlag = new List<SpeedPointEntity>()
                {
                    new SpeedPointEntity()
                    {
                        FlagName="第一段"
                    },
                    new SpeedPointEntity() 
                    { 
                         FlagName="第二段"
                    },
                    new SpeedPointEntity() 
                    { 
                        FlagName="第三段"
                    }, 
                    new SpeedPointEntity() 
                    { 
                        FlagName="第四段"
                    }, 
                    new SpeedPointEntity() 
                    { 
                        FlagName="第五段"
                    } 
                };
            }
            else
            {
                FindFlag = new List<SpeedPointEntity>()
                {
                    new SpeedPointEntity()
                    {
                        FlagName="单字",
                        FlagNamePs="：",
                    },
                    new SpeedPointEntity() 
                    { 
                        FlagName="政治",FlagNamePs="：",
                    },   new SpeedPointEntity() 
                    { 
                        FlagName="政论",FlagNamePs="：",
                    }, new SpeedPointEntity() 
                    { 
                        FlagName="文章",FlagNamePs="：",
                    }, new SpeedPointEntity() 
                    { 
                        FlagName="小说",FlagNamePs="：",
                    } ,
                    new SpeedPointEntity() 
                    { FlagName="古文",FlagNamePs="：",
                    }, 
                    new SpeedPointEntity() 
                    { FlagName="散文",FlagNamePs="：",
                    }, 
                    new SpeedPointEntity() 
                    {
                      FlagName="歌词",FlagNamePs="：",  
                    }
                };
            }
        }
    }
}
