// Stand-in for Odin Inspector's Button attribute, which marks a method as an inspector button.
namespace Sirenix.OdinInspector
{
    public class ButtonAttribute : System.Attribute
    {
    }
}
