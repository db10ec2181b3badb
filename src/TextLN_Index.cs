/// <summary>
/// Gives each piece of interface text a fixed integer index for the localized text lookup, as
/// AuthenticateUserCallBack does when it passes TX_ERROR_EMAILPASSWRONG to TLN.getTextFor. The
/// values run from 0 to 85 with no gaps or repeats. Changing or inserting a number changes which
/// index every caller sends, so a new entry fits after TX_OHWAITIAMNEW as 86. Being const, the
/// numbers are copied into calling code when it compiles.
/// </summary>
public static class TextLN_Index{
    public const int TX_NAME = 0;
    public const int TX_LOADING = 1;
    public const int TX_GUEST = 2;
    public const int TX_SIGNUP = 3;
    public const int TX_LOGIN = 4;
    public const int TX_NEWPLAYER = 5;
    public const int TX_MAIL = 6;
    public const int TX_PASSWORD = 7;
    public const int TX_LOGOUT = 8;
    public const int TX_EDITACCOUNT = 9;
    public const int TX_NEWPASSWORD = 10;
    public const int TX_OLDPASSWORD = 11;
    public const int TX_MALE = 12;
    public const int TX_FEMALE = 13;
    public const int TX_LEAVEBLANKPASS = 14;
    public const int TX_CANCEL = 15;
    public const int TX_UPDATE = 16;
    public const int TX_MAILONLYLOGIN = 17;
    public const int TX_SIGNIN = 18;
    public const int TX_DONTHAVEACCOUNT = 19;
    public const int TX_WELCOMEBACK = 20;
    public const int TX_BESTSCORE = 21 ;
    public const int TX_WORLDRANK = 22;
    public const int TX_FRIENDSRANK = 23;
    public const int TX_MORELVL = 24;
    public const int TX_COMINGSOON = 25;
    public const int TX_HIDAM = 26;
    public const int TX_DAMSTORY = 27;
    public const int TX_RATEGAME = 28;
    public const int TX_FOLLOWTWITTER = 29;
    public const int TX_WANTSUPPORTME = 30;
    public const int TX_WATCHANADDCOFFEE = 31;
    public const int TX_UNLOCK = 32;
    public const int TX_PLAYAS = 33;
    public const int TX_SCOREOVERLVL1 = 34;
    public const int TX_YOURBEST = 35;
    public const int TX_PLAYTIMES = 36;
    public const int TX_YOUPLAYED = 37;
    public const int TX_HAVEXFRIENDS = 38;
    public const int TX_YOUHAVE = 39;
    public const int TX_FRIENDS = 40;
    public const int TX_PLAYWITH = 41;
    public const int TX_BEATMYSCOREIFYOUCAN = 42;
    public const int TX_IAMUNBEATABLE = 43;
    public const int TX_RANKTH = 44;
    public const int TX_OFFLINE = 45;
    public const int TX_WITH = 46;
    public const int TX_ATLVL = 47;
    public const int TX_CREATEACCOUNT = 48;
    public const int TX_ALREADYHAVEACCOUNT = 49;
    public const int TX_ADDFRIEND = 50;
    public const int TX_SHARELINK = 51;
    public const int TX_BYEMAIL = 52;
    public const int TX_DONE = 53;
    public const int TX_OR = 54;
    public const int TX_TIMESGAMES = 55;
    public const int TX_TIMEGAME = 56;
    public const int TX_FRIEND = 57;
    public const int TX_RANKST = 58;
    public const int TX_RANKND = 59;
    public const int TX_RANKRD = 60;
    public const int TX_BACKTOTHEWILD = 61;
    public const int TX_START = 62;
    public const int TX_ERROR_EMAILALREADYUSED = 63;
    public const int TX_ERROR_NAMEMUSTBELONGER = 64;
    public const int TX_ERROR_PASSMUSTBELONGER = 65;
    public const int TX_ERROR_MAILINVALID = 66;
    public const int TX_ERROR_EMAILPASSWRONG = 67;
    public const int TX_INFO_RECALIBRATE = 68;
    public const int TX_INFO_START = 69;
    public const int TX_NOGEM_LEFT = 70;
    public const int TX_NOGEM_RIGHT = 71;
    public const int TX_NOGEM_WAIT = 72;
    public const int TX_POINTS = 73;
    public const int TX_WELCOME = 74;
    public const int TX_NEWHERE = 75;
    public const int TX_NO=76;
    public const int TX_YES=77;
    public const int TX_OH=78;
    public const int TX_WHATSYOURNAME=79;
    public const int TX_BACK=80;
    public const int TX_NEXT=81;
    public const int TX_VERIFYPASSWORD=82;
    public const int TX_CHOSEPASSWORD=83;
    public const int TX_LETMESEE=84;
    public const int TX_OHWAITIAMNEW=85;
}
