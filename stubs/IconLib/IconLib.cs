// Stand-in for System.Drawing.IconLib: a file's icons, read as the one icon the shell associates with it
// (System.Drawing.Icon.ExtractAssociatedIcon), with one image of the icon's size.
using System.Collections.Generic;

namespace System.Drawing.IconLib
{
    public class IconImage
    {
        public IconImage(Icon icon)
        {
            Icon = icon;
        }

        public Icon Icon { get; }

        public Size Size => Icon.Size;
    }

    public class SingleIcon : List<IconImage>
    {
        public SingleIcon(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class MultiIcon : List<SingleIcon>
    {
        public void Load(string fileName)
        {
            Clear();
            var icon = Icon.ExtractAssociatedIcon(fileName);
            if (icon == null)
                return;
            var single = new SingleIcon(IO.Path.GetFileNameWithoutExtension(fileName));
            single.Add(new IconImage(icon));
            Add(single);
        }
    }
}
