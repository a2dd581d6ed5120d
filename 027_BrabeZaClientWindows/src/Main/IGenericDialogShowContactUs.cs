namespace BrabeZa.Client.Windows.Main
{
    /// <summary>
    /// A generic dialog that can offer a contact-support link.
    /// </summary>
    public interface IGenericDialogShowContactUs
    {
        bool IsContactUsVisible { get; set; }

        void ContactUs();
    }
}
