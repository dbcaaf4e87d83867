using SyriRel.AppToolInterface;

namespace SyriRel.ConfigWindow
{
    /// <summary>
    /// Page of user_param: the hex_ascii check switches the grid between the eight hex words and
    /// the one text, and the node does not reselect itself when it does.
    /// </summary>
    public class CyUserParamGui : CyParameterGui
    {
        public CyUserParamGui(CyConfigNode node) : base(node, true)
        {
        }
    }
}
