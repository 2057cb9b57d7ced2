namespace Common.Licensing.Engine
{
    /// <summary>
    /// Job attribute codes; the numbers must keep their exact values because they are passed as
    /// they stand.
    /// </summary>
    internal enum JobAttribute
    {
        /**
	     * v3.1+: job data is encrypted/decrypted
	     *        set this attribute to INT_PTR*
	     */
        DecryptFlag = 1,

        /**
         * don't look at the environment for
         * license paths - set to INT_PTR*
         */
        DisableEnv = 2,

        /**
         * char*, override environment paths
         * with this one.
         */
        LicenseFile = 3,

        /**
         * don't ignore case on feature comparisons
         * necessary on UNIX
         * set this attribute to INT_PTR*
         */
        CryptCaseSensitive = 4,

        /**
         * set to TRUE if you checkout_token was
         * passed a license file (char*) as the
         * second parameter.
         */
        GotLicenseFile = 5,

        /**
         * # of seconds for heartbeat to server,
         * set to INT_PTR*
         */
        CheckInterval = 6,

        /**
         * # of seconds between retries,
         * set to INT_PTR*
         */
        RetryInterval = 7,

        /**
         * use SIGALRM (set to 0) instead of periodic
         * and be sure to call CheckTimers when you're waiting
         * around
         *
         * NOTE: this is NEVER A GOOD IDEA FOR THREAD
         * APPLICATIONS.
         *
         * set to INT_PTR*
         */
        TimerType = 8,

        /* max number of retries around select/poll
         * before connection is flagged bad, default = 10
         * set to INT_PTR*
         */
        RetryCount = 9,

        /* seconds to spend connecting, default = 10, set to INT_PTR*
         */
        ConnTimeout = 10,

        /* char* - use this as the primary host ID,
         * send alternate to license server
         */
        NormalHostId = 11,

        /* VD_USER_EXIT_CALL(vu_userdata, way)
         * called prior to connect to license server,
         * set to a function pointer
         */
        UserExitCall = 12,

        /* VU_USER_RECONNECT(vu_userdata, flag)
         * called on reconnection attempts to license server
         * (flag == 0) right after disconnect
         * (flag != 0) at first attempt to reconnect
         */
        UserReconnect = 13,

        /* VU_USER_RECONNECT_DONE(vu_userdata, success)
         * called after an attempt to reconnect to license server
         * success boolean == indicates successful connect
         */
        UserReconnectDone = 14,

        /* VD_USER_CRYPT(vu_userdata, xorptr, key, buflen) -- v3.1+
         * if data is encrypted, this routine is called
         * to allow client to override decryption
         * on all of job, set to a function pointer
         */
        UserCrypt = 15,

        /* IND_USERLEN long - user name override */
        UserOverride = 16,

        /* IND_HOSTLEN long - host name override */
        HostOverride = 17,

        /* PERIODIC(void* vu_userdata, double time) -- v3.1+
         * called every "periodic" seconds while waiting
         * for response to license server requests
         * return 0 for normal operation, non-zero to fail
         * connection.
         */
        PeriodicCall = 18,

        /* # of seconds between calls to periodic(), set to INT_PTR */
        PeriodicCount = 19,

        /* set to non-zero to disable encryption of license server
         * traffic - default = 0, set to INT_PTR*
         */
        NoTrafficEncrypt = 21,

        /// <summary>
        /// The codes are not contiguous; gaps such as 20, 26, 43 and 50 have no member, so do not
        /// renumber.
        /// </summary>
        UseStartDate = 22,

        MaxTimeDiff = 23,

        /* VD_DISPLAY_OVERRIDE(vu_data, char*) -- v3.1+
         * vendor function to set the display environment
         * variable, set to a function pointer
         */
        DisplayOverride = 24,

        /* char** - filled in by lc_checkout, contains
         * fully qualified names of ethernet interfaces
         */
        EthernetBoards = 25,

        /* set to non-zero to keep license server connection
         * open after each lc_xxx call.
         * set to INT_PTR*
         */
        Linger = 27,

        /* returns ptr to current job during authentication callback */
        CurJob = 28,

        /* set to non-zero to tell lmgr library to set out and
         * in timers
         * set to INT_PTR*
         */
        SetTimer = 29,

        /* ignore signal handling in lmgrd.c */
        Signal = 30,

        /* set to non-zero to have lmgrd communicate */
        TryComm = 31,

        /* returns pointer to LM_VERSION for lic. server version */
        Version = 32,

        /* returns pointer to string containing lic. serv. revision */
        Revision = 33,

        /*
         * for internal peer-to-peer testing -
         *
         * "TCP" or "UDP"
         */
        CommTransport = 34,

        /* this is same as LM_LOG_START, it's the data we need to stuff
         * into the license server checkout log for a certain checkout
         */
        CheckOutData = 35,

        /* PROCESS_UPGRADE() is a vu_ call which will get
         * called on the child processes that lmgr.dll spawns
         * under Visual C for Windows - typically allows you to set process
         * priority to higher on these background processes. --- v3.1+
         */
        ProcessUpgrade = 36,

        /* Not used in v3.1+ */
        DiagsEnabled = 37,

        /* if non-zero, after requesting a license, verify it. - v4.0+
         * set to INT_PTR*
         */
        RedirectVerify = 38,

        /* If non-zero, you will get called back for every call to lm_nextadapter.
         */
        HostIdParse = 39,

        /* This function will be called by lc_hostid if the code is HOSTID_VENDOR,
         * you cannot use HOSTID_VENDOR* unless you supply this function.
         * - v4.0+
         */
        VendorGetHostId = 40,

        /// <summary>
        /// Together with VendorGetHostId these belong to the vendor host ID hooks.
        /// </summary>
        VendorPrintHostId = 41,
        VendorCheckId = 42,

        /* if non-zero, allow change with lc_set_attr */
        AllowSetTransport = 44,

        /* this function gets called after the license server has
         * granted a license, but before the caller receives it.
         */
        CheckOutFilter = 45,

        /* Used internally for Windows mixed-mode access to the license file */
        LicenseFilePtr = 46,

        /* This forces the use of a private-key-encrypted license */
        AltEncryption = 47,

        /************************ new to 6.0 ************************/
        /*
         * If the execution of vendor_getinfo() is desired, set this to TRUE (non-zero)
         * Otherwise, vendor_getinfo() is never called.
         */
        VdGenericInfo = 48,

        /// <summary>
        /// Read to obtain the extended feature information.
        /// </summary>
        FeatureInfo = 49,

        /// <summary>
        /// Names listed on one line still carry their own explicit values.
        /// </summary>
        LfList = 51,     /* char** */
        PlatformOverride = 52, /* PLATFORM_OVERRIDE_DATA* */

        /* set license.data.ls_port (for host-based plus-keys) - v5.1+.2 */
        PortHostPlus = 53,

        /* if this is set, v1 license files will be returned */
        LicenseDefault = 56,

        /* used capacity keys - number of users with this key */
        Capacity = 57,

        /* Call vendor_id_declare for each boards, don't use this and
         * lm_code on the same boards!  Specific boards for which you want
         * vendor_id_declare called are specified in lc_init()
         */
        VendorIdDeclare = 58,

        /*********************    v6.12   ***************************/
        /* allow test of "ok" case when using generic server */
        GenericServerOk = 59,

        /* have lc_init used the "generic" license server - this is returned in
         * lc_get_attr!  Cannot be set.
         */
        UsingGenericServer = 60,

        /* retry forever on checkout_token - don't return to caller */
        RetryCheckOut = 61,

        /// <summary>
        /// Values follow the sequence even where a member has no description.
        /// </summary>
        SupportHpIdModule = 62,

        /* alters timeout on low-level network routines for better
         * control at higher level.  This is really for internal, special
         * applications only.  Default = 30 seconds (the session default)
         */
        TcpTimeout = 63,

        /* if true, check for bad dates else don't */
        CheckBadDate = 64,

        /* special behavior that can't use LM_A_ values */
        BehaviorVer = 65,

        LKeyStartDate = 66,

        LKeyLong = 67,

        LongErrMsg = 68,

        /* if set (non-zero, INT_PTR), license files are case sensitive */
        LicenseCaseSensitive = 69,

        LicenseFmtVer = 70,

        /// <summary>
        /// PcPromptForFile and PromptForFile share the value 71, so converting 71 to a name may
        /// give either.
        /// </summary>
        PcPromptForFile = 71,

        /* allow lc_set_attr(LM_A_PROMPT_FOR_FILE */
        PromptForFile = 71,

        /* max license length (for allocation) */
        MaxLicenseLen = 72,

        Internal1 = 73,

        /* Function for vendor's crypt, if one exists */
        UserCryptFilter = 74,

        /* Generic vendor encryption function */
        UserCryptFilterGen = 75,

        /**********
         ** the following are prompts for password, log entry, etc - for vendors that
         ** require input from the user for logging purposes.  LM_A_PROMPT_FOR_FILE
         ** allows a manual entry of a license file, including servers
         **********/

        /* must be non-zero for ckout install to work, and
         * you must supply prompting function (euser_prompt), but
         * that is not implemented except on PC in 8.0.
         */
        CkoutInstallLic = 76,

        /* MSGBOX for errors on check in and shutdown - NOT IMPLEMENTED */
        PErrorMsgbox = 78,

        /// <summary>
        /// Relevant to borrowing; its value must stay 79.
        /// </summary>
        BorrowOk = 79,

        ReleasePatch = 80,

        /* called with HMODULE value for apps with
         * LL_F_WINDOWS_MODULE_HANDLE set
         */
        WindowsModuleHandle = 81,

        /* for building v51 licenses for using a license file for Java
         * but only Java gets the v51 license...
         */
        JavaLicFmt = 86,

        /* signature protocol:  */
        SignLevel = 87, KeyLevel = 87, Phase2App = 88,

        /* signature protocol: */ Phase2Gen = 89,

        /* signature protocol:  */
        PubKey = 90,

        Internal2 = 91,

        /* vendors to use stronger (non-existent) protocol or to downgrade versions */
        StrengthOverride = 92,

        /// <summary>
        /// Borrow attribute codes from 93 to 96 sit next to the heartbeat and connection options.
        /// </summary>
        BorrowExpire = 93, BorrowString = 94, MtHeartbeat = 95, BorrowStat = 96, NoMtConnect = 97,
        MtConnect = 98,

        /// <summary>
        /// The Ex callback variants take values from 101 up and replace no earlier member.
        /// </summary>
        UserExitCallEx = 101, UserReconnectEx = 102,
        UserReconnectDoneEx = 103, CheckOutFilterEx = 104, VendorCallbackData = 105,
        CheckOutFilterLastEx = 106,

        /* if set to 0, do not use hostname.domain, else prepend domain if available */
        UseFqdn = 110, LKeyCaseSensitive = 115, SendOldestSignature = 120,

        /* Sets AES128 cache override for internal use */
        AppDisableCacheRead = 130,

        /* if v13.1+ lmgrd, or if(v13.0+) and using generic server (in 14.0),
         * or v14.0+ lmgrd, we send both minor and minor.submover.
         */
        SubMinorRevision = 140, PatchNumber = 141,

        /// <summary>
        /// These are the highest codes; new values must not clash with them.
        /// </summary>
        TsCheckBadDate = 200, SortTsFirst = 201
    }
}
