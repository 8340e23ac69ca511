/*
 * Exposes a read-only background image for an implementing control.
 */
using System.Drawing;

namespace FenvaLia
{
    public interface IControlBackground
    {
        Image BackgroundImage
        {
            get;
        }
    }
}
