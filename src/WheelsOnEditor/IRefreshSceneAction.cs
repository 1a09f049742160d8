namespace WheelsOnEditor
{
    /// <summary>
    /// An editor action run on a scene file, reporting its progress in status and subStatus.
    /// </summary>
    public interface IRefreshSceneAction
    {
        string status { get; set; }
        string subStatus { get; set; }

        void Execute(string scenePath);
    }
}
