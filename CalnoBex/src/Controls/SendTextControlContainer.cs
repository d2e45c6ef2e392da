/*
 * Ordered list of hand-drawn items sharing one host control. Add makes each new item the
 * NextConrol of the previous last item, building the chain that SetNextControl walks. Draw paints
 * the items in insertion order, so later ones cover earlier ones where they overlap.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CalnoBex.Controls
{
    public class SendTextControlContainer
    {
        public SendTextControlContainer(Control control, int space)
        {
            Container = new List<IDrawControl>();
            Control = control;
            this.Space = space;
        }

        protected List<IDrawControl> Container { get; set; }
        protected Control Control { get; set; }

        protected int Space { get; set; }

        public void Add(IDrawControl control)
        {
            if (Container.Count > 0)
            {
                Container[Container.Count - 1].NextConrol = control;
            }
            Container.Add(control);
        }

        public void Draw(Graphics g)
        {

            foreach (var item in Container)
            {
                item.Draw(g);
            }
        }

        private int GetControlWidth()
        {
            if (Control != null)
            {
                // Host width minus 60, so 412 gives 352; 0 when there is no host.
                return Control.Width - 60;
            }
            return 0;
        }


    }
}
