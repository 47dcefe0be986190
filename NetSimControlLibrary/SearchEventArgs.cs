/*
 * Carries a search keyword and a list of section names with a routed event; both start as an empty
 * string and an empty list, so readers get non-null values unless a setter assigns null.
 */
using System.Collections.Generic;
using System.Windows;

namespace NetSimControlLibrary
{
    public class SearchEventArgs : RoutedEventArgs
    {
        public string Keyword
        {
            get { return m_keyword; }
            set { m_keyword = value; }
        }
        public List<string> Sections
        {
            get { return m_sections; }
            set { m_sections = value; }
        }

        string m_keyword = "";
        List<string> m_sections=new List<string>();

        public SearchEventArgs()
        {
        }

        public SearchEventArgs(RoutedEvent routedEvent) : base(routedEvent)
        {
        }
    }
}
