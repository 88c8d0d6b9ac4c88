using System;

namespace SafetyDesigner.Public.Interface
{
    /// <summary>
    /// Multi-language interface
    /// </summary>
    public interface ILangUpdate
    {
        void LangUpdate();
    }

    public interface IUsrOut
    {
        // Event, when the content changes the event is triggered
        event EventHandler<string> TextChanged;

        string Title { get; set; }

        int Text { get; set; }

        object Tag { get; set; }
    }

    public interface IUsrMenu
    {
        System.Windows.Window Owner { get; set; }

        System.Collections.Generic.List<BinObj.Base.UserMenuItem> GetMenu();
    }

    public interface ISetCheck
    {
        object Tag { get; set; }

        void SetCheck(bool value);
    }

    /// <summary>
    /// Update bin
    /// </summary>
    interface IUpdate
    {
        bool Update(LiDarHelper.BinObj.Base.FlashObj data);
        void Update();
    }
}
