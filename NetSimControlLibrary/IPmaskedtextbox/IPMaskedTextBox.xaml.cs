/*
 * Four-box IPv4 entry control, one decimal octet per box. Preview key handlers move focus between
 * boxes on arrow, Backspace, Space or period keys; preview text handlers accept only single digits
 * and block a fourth character; text-changed handlers clear a three-character value that does not
 * fit a byte and otherwise advance focus. Error text goes through ErrorMsg, which raises
 * OnErrorMessageUpdated on every set, including the reset to empty on each accepted digit.
 * GetIPAddress, SetIPAddress and GetByteArray convert between the boxes and a dotted string or
 * four bytes.
 */
namespace IPmaskedtextbox
{
    using System;
    using System.Media;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for IPMaskedTextBox.xaml
    /// </summary>
    /// <remarks>
    /// This allows regular C# event handling
    /// </remarks>
    public partial class IPMaskedTextBox : UserControl
    {
        /// <summary>
        /// Backing field for ErrorMsg: empty after an accepted digit, errorMessage after a rejected
        /// three-digit value.
        /// </summary>
        string errorMsg;
        const string errorMessage = "Please specify a value between 0 and 255.";

        // Public Textboxes for External accessing
        public TextBox FirstBox { get => this.firstBox; }

        public TextBox SecondBox { get => this.secondBox; }

        public TextBox ThirdBox { get => this.thirdBox; }

        public TextBox FourthBox { get => this.fourthBox; }

        /// <summary>
        /// Raised on every set of ErrorMsg, even when the text is unchanged or empty, so listeners
        /// can also hide a shown error.
        /// </summary>
        public event IPMaskTextBoxEventDelegate OnErrorMessageUpdated;

        /// <summary>
        /// Gets or sets the current error message and notifies listeners when it is set
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return this.errorMsg;
            }

            set
            {
                this.errorMsg = value;

                // send the event
                IPMaskTextBoxEventArgs error = new IPMaskTextBoxEventArgs(this.errorMsg);

                this.OnErrorMessageUpdated?.Invoke(error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IPMaskedTextBox" /> class
        /// </summary>
        public IPMaskedTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IPMaskedTextBox" /> class
        /// </summary>
        /// <param name="bytesToFill">The Bytes Array representing IP Address to be filled into these four boxes</param>
        public IPMaskedTextBox(Byte[] bytesToFill)
        {
            // bytesToFill needs at least four elements; only indexes 0 to 3 are read, and a
            // shorter array throws IndexOutOfRangeException.
            this.InitializeComponent();

            // parse out given bytes and fill them in
            // each byte is one another part of the whole
            this.firstBox.Text = System.Convert.ToString(bytesToFill[0]);
            this.secondBox.Text = System.Convert.ToString(bytesToFill[1]);
            this.thirdBox.Text = System.Convert.ToString(bytesToFill[2]);
            this.fourthBox.Text = System.Convert.ToString(bytesToFill[3]);
        }

        public Byte[] GetByteArray()
        {
            // Convert.ToByte throws FormatException for an empty box and OverflowException above
            // 255, so call this only when all four boxes hold valid octets.
            return new Byte[] { Convert.ToByte(this.firstBox.Text), Convert.ToByte(this.secondBox.Text), Convert.ToByte(this.thirdBox.Text), Convert.ToByte(this.fourthBox.Text) };
        }

        /// <summary>
        /// Moves the focus to the neighboring box and places the caret at its start
        /// </summary>
        /// <param name="rightNeighborBox">Textbox beside or on the right hand side</param>
        private void jumpRight(TextBox rightNeighborBox, KeyEventArgs keyEvent)
        {
            rightNeighborBox.Focus();
            // Caret at the start so editing continues at the front of the next octet.
            rightNeighborBox.CaretIndex = 0;
            // Marking the key handled keeps it from also acting in the box that now has focus, so
            // a period or space is not typed there.
            keyEvent.Handled = true;
        }

        private void jumpLeft(TextBox leftNeighborBox, KeyEventArgs keyEvent)
        {
            leftNeighborBox.Focus();
            
            // Caret at the end so repeated Backspace or Left keeps working backwards through the
            // previous octet; an empty box already has its caret at 0.
            if (leftNeighborBox.Text != "")
            {
                leftNeighborBox.CaretIndex = leftNeighborBox.Text.Length;
            }

            keyEvent.Handled = true;
        }

        /// <summary>
        /// Returns true for any rightward key, jumped or not, so callers skip the left check. Right
        /// jumps only from the end of the text; Space, Decimal and OemPeriod always jump and select
        /// the neighbor's text so the next digit replaces it. Right in mid-text stays unhandled and
        /// moves the caret normally.
        /// </summary>
        private bool checkJumpRight(TextBox currentBox, TextBox rightNeighborBox, KeyEventArgs keyEvent)
        {
            if (keyEvent.Key == System.Windows.Input.Key.Right)
            {
                if (currentBox.CaretIndex == currentBox.Text.Length || currentBox.Text == "")
                {
                    this.jumpRight(rightNeighborBox, keyEvent);
                }

                return true;
            }
            else if (keyEvent.Key == System.Windows.Input.Key.Space || keyEvent.Key == System.Windows.Input.Key.Decimal || keyEvent.Key == System.Windows.Input.Key.OemPeriod)
            {
                this.jumpRight(rightNeighborBox, keyEvent);
                rightNeighborBox.SelectAll();

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true for Backspace and Left even when no jump happens; the key is then left
        /// unhandled and acts inside the current box.
        /// </summary>
        private bool checkJumpLeft(TextBox currentBox, TextBox leftNeighborBox, KeyEventArgs keyEvent)
        {
            if (keyEvent.Key == System.Windows.Input.Key.Back)
            {
                if (currentBox.CaretIndex == 0 || currentBox.Text == "")
                {
                    // With text selected from position 0, Backspace must delete the selection
                    // rather than leave the box.
                    if(currentBox.SelectionLength == 0)
                        this.jumpLeft(leftNeighborBox, keyEvent);
                }

                return true;
            }
            else if (keyEvent.Key == System.Windows.Input.Key.Left)
            {
                if (currentBox.CaretIndex == 0 || currentBox.Text == "")
                {
                    this.jumpLeft(leftNeighborBox, keyEvent);
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        private void handleTextInput(TextBox currentBox, TextBox rightNeighborBox, System.Windows.Input.TextCompositionEventArgs keyEvent)
        {          

            // check if a single integer was passed and ignore the input if not
            if (keyEvent.Text.Length != 1 || !Char.IsDigit(keyEvent.Text[0]))
            {
                keyEvent.Handled = true;
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            // An accepted digit clears any earlier range error.
            this.ErrorMsg = "";

            // handle a virtually full text box by jumping to the neighbor on input
            // additionally don't handle input if text was selected in order to replace it
            if (currentBox.Text.Length == 3 && currentBox.SelectionLength == 0)
            {
                keyEvent.Handled = true;
                System.Media.SystemSounds.Beep.Play();

                // The fourth box is passed as its own neighbor, so there it only beeps.
                if (currentBox != this.fourthBox)
                {
                    rightNeighborBox.Focus();
                    rightNeighborBox.SelectAll();
                }
            }
        }

        private void handleTextChange(TextBox currentBox, TextBox rightNeighborBox)
        {
            // Runs on every text change, including Clear and SetIPAddress, but only checks values
            // of exactly three characters; shorter ones always fit a byte.
            if (currentBox.Text.Length == 3)
            {
                // check if text input is within bounds
                try
                {
                    // Example: "255" passes, "256" throws OverflowException and the box is cleared
                    // with the error set. The Clear raises TextChanged again with length 0, which
                    // does nothing.
                    System.Convert.ToByte(currentBox.Text);
                }
                // if not when catching the error, clear and focus text box and play jumping noise
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    currentBox.Clear();
                    currentBox.Focus();

                    System.Media.SystemSounds.Beep.Play();
                    this.ErrorMsg = errorMessage;
                    return;
                }                


                // directly jump to the next field only if the entire text was selected before the cursor is at the end
                if (currentBox.CaretIndex != 2 && currentBox != this.fourthBox)
                {
                    // Selecting all of the neighbor's text lets the next digit overwrite that
                    // octet.
                    rightNeighborBox.CaretIndex = rightNeighborBox.Text.Length;
                    rightNeighborBox.SelectAll();
                    rightNeighborBox.Focus();
                }
            }
        }

        private void firstByte_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The first box has no left neighbor, so only rightward keys are checked.
            this.checkJumpRight(this.firstBox, this.secondBox, e);
        }
        private void secondByte_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // A true result means the key was a rightward key, so the left check is skipped.
            if (this.checkJumpRight(this.secondBox, this.thirdBox, e)==true)
                return;
            this.checkJumpLeft(this.secondBox, this.firstBox, e);
        }
        private void thirdByte_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (this.checkJumpRight(this.thirdBox, this.fourthBox, e) == true)
                return;
            this.checkJumpLeft(this.thirdBox, this.secondBox, e);
        }
        private void fourthByte_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {            
            // The fourth box has no right neighbor; Space is swallowed with a beep, while periods
            // fall through to the text-input handler and are rejected there as non-digits.
            this.checkJumpLeft(this.fourthBox, this.thirdBox, e);

            if(e.Key == System.Windows.Input.Key.Space)
            {
                System.Media.SystemSounds.Beep.Play();
                e.Handled = true;
            }
            
        }

        private void firstByte_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            this.handleTextInput(this.firstBox, this.secondBox, e);
        }
        private void secondByte_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            this.handleTextInput(this.secondBox, this.thirdBox, e);
        }
        private void thirdByte_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            this.handleTextInput(this.thirdBox, this.fourthBox, e);
        }
        private void fourthByte_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // The fourth box is its own neighbor because handleTextInput never moves focus from
            // it.
            this.handleTextInput(this.fourthBox, this.fourthBox, e);
        }        

        private void firstByte_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.handleTextChange(this.firstBox, this.secondBox);
        }
        private void secondByte_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.handleTextChange(this.secondBox, this.thirdBox);
        }
        private void thirdByte_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.handleTextChange(this.thirdBox, this.fourthBox);
        }
        private void fourthByte_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.handleTextChange(this.fourthBox, this.fourthBox);
        }

        public string GetIPAddress()
        {
            string ipAddress = "";
            if (this.FirstBox.Text.Length != 0)
            {
                ipAddress += this.FirstBox.Text;
            }
            else
            {
                return null;
            }
            ipAddress += '.';
            if (this.SecondBox.Text.Length != 0)
            {
                ipAddress += this.SecondBox.Text;
            }
            else
            {
                return null;
            }
            ipAddress += '.';
            if (this.ThirdBox.Text.Length != 0)
            {
                ipAddress += this.ThirdBox.Text;
            }
            else
            {
                return null;
            }
            ipAddress += '.';
            if (this.FourthBox.Text.Length != 0)
            {
                ipAddress += this.FourthBox.Text;
            }
            else
            {
                return null;
            }
            return ipAddress;
        }

        public void SetIPAddress(string ip)
        {
            // All boxes are emptied first, so null, empty or malformed input leaves the control
            // blank.
            this.FirstBox.Text = "";
            this.SecondBox.Text = "";
            this.ThirdBox.Text = "";
            this.FourthBox.Text = "";
            if (ip != null && ip != "")
            {
                var split = ip.Split('.', 4,System.StringSplitOptions.RemoveEmptyEntries);
                if (split.Length == 4)
                {
                    this.FirstBox.Text = split[0];
                    this.SecondBox.Text = split[1];
                    this.ThirdBox.Text = split[2];
                    this.FourthBox.Text = split[3];
                }
            }
        }
    }

    /// <summary>
    /// Handler of <see cref="IPMaskedTextBox.OnErrorMessageUpdated" />.
    /// </summary>
    public delegate void IPMaskTextBoxEventDelegate(IPMaskTextBoxEventArgs args);

    /// <summary>
    /// Carries the error text of OnErrorMessageUpdated; Message is read-only and fixed at
    /// construction.
    /// </summary>
    public class IPMaskTextBoxEventArgs : EventArgs
    {
        private string m_Data;

        /// <summary>
        /// Initializes a new instance of the <see cref="IPMaskTextBoxEventArgs" /> class
        /// </summary>
        /// <param name="_myData">The error message carried by this event</param>
        public IPMaskTextBoxEventArgs(string _myData)
        {
            this.m_Data = _myData;
        }

        // Property.
        public string Message
        {
            get { return this.m_Data; }
        }
    }
}
