/*
 * Names the Lightway cipher choices; none is 0 and therefore the default.
 */
using System.ComponentModel;


namespace BrabeZa.Client.Engine.Dto
{
    using Newtonsoft.Json;
    public enum LightwayCipher
    {
        [Description("")] none,
        auto,
        aes,
        chacha20
    }
}
