namespace Common.Licensing.Engine
{
    /// <summary>
    /// Values are bit flags and may be combined with OR, except DupNone and DupSite.
    /// </summary>
    internal enum DuplicateOptions
    {
        //DUP_SITE-DUP_USER-DUP_HOST-DUP_DECIMAL

        /* site mask - count all users and hosts */
        DupNone = 0x4000,

        /* decimal default - count only once per site */
        DupSite = 0,

        /* remaining are powers of 2 - combine to invent new
         * license models - for instance DUP_USER | DUP_HOST would
         * allow 1 of the license for each user/host combo.
         */
        DupUser = 0x1,    /* same user - count once */
        DupHost = 0x2,    /* same host - count once */
        DupDisp = 0x4,    /* same display - count once */
        DupVender = 0x8,    /* this checkout has vendor defined handling */
        DupBundle = 0x10    /* this checkout is actually a bundle */
    }
}
