namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// The abilities set at start (AppMain.InitApplication).
    /// </summary>
    public static class AppAbilityControler
    {
        public static IApplicationAbility ApplicationAbility { get; set; }

        public static IBase64 Base64 => ApplicationAbility?.Base64;
    }
}
