namespace CME_Part_5_Menu
{
    /// <summary>
    /// The command passed from the context menu. As a dialog's location index, Add (0) selects My
    /// Computer and Delete selects Control Panel.
    /// </summary>
    enum FileFolderCommandEnum
    {
        Add = 0,
        Delete = 1
    }
}
