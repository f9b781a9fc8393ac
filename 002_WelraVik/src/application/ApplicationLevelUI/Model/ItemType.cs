/*
 * Marks an item as a file or a folder. File is zero and therefore the default.
 */
namespace WelraVik.application.ApplicationLevelUI.Model;

public enum ItemType
{
    File,
    Folder,
}
