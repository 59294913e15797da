// Stand-in for MSHTML, Internet Explorer's DOM: a host that can't be had here. Only the members
// search_form calls; nothing implements them, since no Internet Explorer page ever hands one out.
namespace MSHTML
{
    public interface IHTMLDocument2
    {
        IHTMLSelectionObject selection { get; }
        object body { get; }
    }

    public interface IHTMLSelectionObject
    {
        void empty();
    }

    public interface HTMLBody
    {
    }

    public interface DispHTMLBody
    {
        object createControlRange();
    }

    public interface IHTMLControlRange
    {
        void select();
        void add(IHTMLControlElement item);
        bool execCommand(string cmdID, bool showUI, object value);
    }

    public interface IHTMLControlElement
    {
    }
}

namespace mshtml
{
}
