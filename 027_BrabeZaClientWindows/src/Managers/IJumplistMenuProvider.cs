/*
 * Declares rebuilding and clearing of jump-list menus, both taking no arguments.
 */
namespace BrabeZa.Client.Windows.Managers
{
    public interface IJumplistMenuProvider
    {
        void RebuildMenus();
        void Clear();
    }
}
