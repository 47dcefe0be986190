/*
 * Holds the text, target path and text visibility of one navigation item; its auto-properties
 * raise no PropertyChanged notification.
 */
using System.ComponentModel;

namespace HomeScreen.ExperimentModel
{
    public class NavigateInfo : INotifyPropertyChanged
    {
        public string Content { get; set; }

        public string NavigatePath { get; set; }

        public bool IsTextVisible { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }

}
