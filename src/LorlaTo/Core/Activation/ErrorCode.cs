namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Defines possible license activation error codes.
    /// </summary>
    public enum ErrorCode
    {
        //No error
        None = 0,

        //Unknown error
        Unknown = 1,

        //Server replied with corrupted response
        CorruptedResponse = 2,

        //Maximum Number of HW id-ies is reached
        MaxHids = 3,

        //Demo period is over 
        DemoIsOver = 4,

        //Product code mismatch (probably, error in Product code)
        WrongProduct = 5,

        //Key string is not correct
        WrongKey = 6,

        //Mismatch of HW id was detected
        WrongHid = 7,

        //This response is outdated and cannot be applied
        OutdatedResponse = 8,

        //No Internet connection
        NoInternet = 9,

        //Bad local time was detected
        BadLocaltime = 10,

        //Installation is corrupted
        BadInstall = 11,
    }
}
