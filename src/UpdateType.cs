namespace VersionControl
{
    /// <summary>
    /// How the resource update check fetches the files that changed on the server.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>Only the files the client already has are brought up to date; the others are
        /// fetched by ResManager when they are first needed.</summary>
        OnlyByNeed,
        /// <summary>Every file of the version list that is missing or changed is fetched at once.</summary>
        Preload,
    }
}
