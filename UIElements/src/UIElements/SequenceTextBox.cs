using System;
using System.Windows.Forms;

namespace UIElements
{
  public class SequenceTextBox : TextBox
  {
      protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // consume all chars except ones from the dna alphabet (plus backspace)
            char c = Char.ToUpper(e.KeyChar);

            // Letters match in either case and are inserted as typed; code 8 is backspace. Any
            // other key is swallowed after KeyPress subscribers have run.
            if (c == 'A' || c == 'C' || c == 'G' || c == 'T' || e.KeyChar == 8)
            {
                // pass through
            }
            else
            {
                e.Handled = true;
            }
        }
  }
}
