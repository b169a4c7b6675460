namespace BRIRETO.WinForms.Storage
{
    /// <summary>Told after the settings file's section was read (or found missing).</summary>
    public interface IAfterStorageLoad
    {
        void AfterStorageLoad();
    }

    /// <summary>Told before the settings file's section is read into the object.</summary>
    public interface IBeforeStorageLoad
    {
        void BeforeStorageLoad();
    }
}
