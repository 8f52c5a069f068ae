/*
 * Pairs a success flag with text, set through the two-argument constructor or the setters.
 */
namespace Torritix.CommandIntegrationSuite.OSDLib
{
    public class Message
    {

        #region Constructors

        public Message()
        {

        }

        public Message(bool isSuccess, string text)
        {
            IsSuccess = isSuccess;
            Text = text;
        }
        #endregion

        #region Properties
        public bool IsSuccess { get; set; }
        public string Text { get; set; }
        #endregion
    }
}
