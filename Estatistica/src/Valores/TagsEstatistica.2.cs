/*
 * Defines the statistics tags as a nested enum. Callers pass its numbers to AdicionaEvento, and
 * its member names become the keys stored in the database and sent in the request.
 */
using System.ComponentModel;

namespace Estatistica.Valores
{
    /// <summary>
    /// Holds only the nested enum, which code reaches as TagsEstatistica.Tags.
    /// </summary>
    public class TagsEstatistica
    {
        /// <summary>
        /// The numbers are what callers pass in; the member names are what the database stores and
        /// the service receives. Renaming a member orphans its stored row, because lookups are by
        /// name. Values 0 to 59 and 62 are simple event counts. Every value of 100 or more is treated as a
        /// timed step and adds seconds instead of one, because AdicionaEvento compares against
        /// ESTAT_TIMERVWCAPTURADIGITADA. A new counting tag must stay below 100, and a new timed
        /// tag must be 100 or above. Other values between 60 and 99 are rejected by Enum.IsDefined until
        /// a member is declared for them. Each Description repeats the member name exactly. The
        /// shown code reads names through Enum.GetName, not through these attributes, so editing a
        /// Description alone changes nothing that is stored or sent.
        /// </summary>
        public enum Tags
        {
            /// <summary>
            /// Zero is declared, so AdicionaEvento(0) passes validation. Numbers must stay unique:
            /// if two members shared one, Enum.GetName would return only one of their names, and
            /// both would write to the same row.
            /// </summary>
            [Description("ESTAT_BTNOK")]
            ESTAT_BTNOK = 0,

            [Description("ESTAT_BTNUP")]
            ESTAT_BTNUP = 1,

            [Description("ESTAT_BTNDOWN")]
            ESTAT_BTNDOWN = 2,

            [Description("ESTAT_BTNRIGHT")]
            ESTAT_BTNRIGHT = 3,

            [Description("ESTAT_BTNLEFT")]
            ESTAT_BTNLEFT = 4,

            [Description("ESTAT_BTND9")]
            ESTAT_BTND9 = 5,

            [Description("ESTAT_BTND8")]
            ESTAT_BTND8 = 6,

            [Description("ESTAT_BTND7")]
            ESTAT_BTND7 = 7,

            [Description("ESTAT_BTND6")]
            ESTAT_BTND6 = 8,

            [Description("ESTAT_BTND5")]
            ESTAT_BTND5 = 9,

            [Description("ESTAT_BTND4")]
            ESTAT_BTND4 = 10,

            [Description("ESTAT_BTND3")]
            ESTAT_BTND3 = 11,

            [Description("ESTAT_BTND2")]
            ESTAT_BTND2 = 12,

            [Description("ESTAT_BTND1")]
            ESTAT_BTND1 = 13,

            [Description("ESTAT_MOUSEUP")]
            ESTAT_MOUSEUP = 14,

            [Description("ESTAT_CAPMENU")]
            ESTAT_CAPMENU = 15,

            [Description("ESTAT_CAPQRCODE")]
            ESTAT_CAPQRCODE = 16,

            /// <summary>
            /// Changing a member's number keeps its stored row, since rows are keyed by name.
            /// Callers still passing the old number would then hit another member or be rejected.
            /// </summary>
            [Description("ESTAT_CAPDIGITADA")]
            ESTAT_CAPDIGITADA = 17,

            [Description("ESTAT_BTNENVIACAP")]
            ESTAT_BTNENVIACAP = 18,

            [Description("ESTAT_CAPDISPLAY")]
            ESTAT_CAPDISPLAY = 19,

            /// <summary>
            /// Declared among 0 to 19 but numbered 62. Only the value counts, so its place in the
            /// list affects neither validation nor the timed check.
            /// </summary>
            [Description("ESTAT_PROGRESSBAR")]
            ESTAT_PROGRESSBAR = 62,

            [Description("ESTAT_VIEWATIVATERMINAL")]
            ESTAT_VIEWATIVATERMINAL = 20,

            [Description("ESTAT_VIEWCONFIG")]
            ESTAT_VIEWCONFIG = 21,

            [Description("ESTAT_VIEWCONTROLEUSUARIOS")]
            ESTAT_VIEWCONTROLEUSUARIOS = 22,

            [Description("ESTAT_VIEWDIALOG")]
            ESTAT_VIEWDIALOG = 23,

            [Description("ESTAT_VIEWDOWNLOAD")]
            ESTAT_VIEWDOWNLOAD = 24,

            [Description("ESTAT_VIEWINFODIALOG")]
            ESTAT_VIEWINFODIALOG = 25,

            [Description("ESTAT_VIEWPRINCIPAL")]
            ESTAT_VIEWPRINCIPAL = 26,

            [Description("ESTAT_VIEWTEXTINPUT")]
            ESTAT_VIEWTEXTINPUT = 27,

            [Description("ESTAT_VIEWTRANSACOES")]
            ESTAT_VIEWTRANSACOES = 28,

            [Description("ESTAT_VIEWUSUARIOINPUT")]
            ESTAT_VIEWUSUARIOINPUT = 29,

            [Description("ESTAT_VIEWINFOTEXT")]
            ESTAT_VIEWINFOTEXT = 30,

            [Description("ESTAT_INPUTAMBIENTE")]
            ESTAT_INPUTAMBIENTE = 31,

            [Description("ESTAT_BTNCONTROLEUSUARIOS")]
            ESTAT_BTNCONTROLEUSUARIOS = 32,

            [Description("ESTAT_BTNALTERARSENHALOJISTA")]
            ESTAT_BTNALTERARSENHALOJISTA = 33,

            [Description("ESTAT_BTNTESTARIMPRESSAO")]
            ESTAT_BTNTESTARIMPRESSAO = 34,

            [Description("ESTAT_BTNIMPRESSAO")]
            ESTAT_BTNIMPRESSAO = 35,

            [Description("ESTAT_BTNZERARTERMINAL")]
            ESTAT_BTNZERARTERMINAL = 36,

            [Description("ESTAT_BTNTESTARPINPAD")]
            ESTAT_BTNTESTARPINPAD = 37,

            [Description("ESTAT_BTNINSTALARPROTECAO")]
            ESTAT_BTNINSTALARPROTECAO = 38,

            [Description("ESTAT_BTNSALVARCONFIG")]
            ESTAT_BTNSALVARCONFIG = 39,

            [Description("ESTAT_BTNATIVAR")]
            ESTAT_BTNATIVAR = 40,

            [Description("ESTAT_BTNREMOVERUSUARIO")]
            ESTAT_BTNREMOVERUSUARIO = 41,

            [Description("ESTAT_BTNADICIONARUSUARIO")]
            ESTAT_BTNADICIONARUSUARIO = 42,

            [Description("ESTAT_BTNEDITARUSUARIO")]
            ESTAT_BTNEDITARUSUARIO = 43,

            [Description("ESTAT_BTNSALVARUSUARIO")]
            ESTAT_BTNSALVARUSUARIO = 44,

            [Description("ESTAT_CKBHABILITACONTROLEUSUARIOS")]
            ESTAT_CKBHABILITACONTROLEUSUARIOS = 45,

            [Description("ESTAT_BTNSALVAREDITARUSUARIOS")]
            ESTAT_BTNSALVAREDITARUSUARIOS = 46,

            [Description("ESTAT_BTNCANCELAR")]
            ESTAT_BTNCANCELAR = 47,

            [Description("ESTAT_BTNCONFIG")]
            ESTAT_BTNCONFIG = 48,

            [Description("ESTAT_BTNTRANSACOES")]
            ESTAT_BTNTRANSACOES = 49,

            [Description("ESTAT_BTNACESSAPORTAL")]
            ESTAT_BTNACESSAPORTAL = 50,

            [Description("ESTAT_BTNDEBUGATUALIZAAPP")]
            ESTAT_BTNDEBUGATUALIZAAPP = 51,

            [Description("ESTAT_BTNATUALIZATRANSACOES")]
            ESTAT_BTNATUALIZATRANSACOES = 52,

            [Description("ESTAT_BTNCONTINUARTRANSACOES")]
            ESTAT_BTNCONTINUARTRANSACOES = 53,

            [Description("ESTAT_CKBTRANSACOES")]
            ESTAT_CKBTRANSACOES = 54,

            [Description("ESTAT_BTNPESQUISAUSUARIO")]
            ESTAT_BTNPESQUISAUSUARIO = 55,

            [Description("ESTAT_CKBGERENCIALUSR")]
            ESTAT_CKBGERENCIALUSR = 56,

            [Description("ESTAT_CKBADMUSR")]
            ESTAT_CKBADMUSR = 57,

            [Description("ESTAT_VIEWDATETIME")]
            ESTAT_VIEWDATETIME = 58,

            [Description("ESTAT_BTNACESSAPORTALWHITELABEL")]
            ESTAT_BTNACESSAPORTALWHITELABEL = 59,

            /// <summary>
            /// This member's own number is the threshold, and the comparison is greater-or-equal.
            /// Renumbering it to 50 would make ESTAT_BTNACESSAPORTAL and every higher member count
            /// seconds, and this member would stay timed.
            /// </summary>
            [Description("ESTAT_TIMERVWCAPTURADIGITADA")]
            ESTAT_TIMERVWCAPTURADIGITADA = 100,

            [Description("ESTAT_TIMERVWCAPTURAMENU")]
            ESTAT_TIMERVWCAPTURAMENU = 101,

            [Description("ESTAT_TIMERVWCAPTURAQRCODE")]
            ESTAT_TIMERVWCAPTURAQRCODE = 102,

            [Description("ESTAT_TIMERVWCAPTURADISPLAY")]
            ESTAT_TIMERVWCAPTURADISPLAY = 103,

            [Description("ESTAT_TIMERVWCAPTURASENHA")]
            ESTAT_TIMERVWCAPTURASENHA = 104,

            [Description("ESTAT_TIMERVWCAPTURACANCEL")]
            ESTAT_TIMERVWCAPTURACANCEL = 105,

            [Description("ESTAT_TIMERRESETTERMINAL")]
            ESTAT_TIMERRESETTERMINAL = 106,

            [Description("ESTAT_TIMERMOTIVORESET")]
            ESTAT_TIMERMOTIVORESET = 107,

            [Description("ESTAT_TIMERVWDOWNLOAD")]
            ESTAT_TIMERVWDOWNLOAD = 108,

            [Description("ESTAT_TIMERVWATIVATER")]
            ESTAT_TIMERVWATIVATER = 109,

            [Description("ESTAT_TIMERVWCONFIG")]
            ESTAT_TIMERVWCONFIG = 110,

            [Description("ESTAT_TIMERVWCONTROLEUSUARIOS")]
            ESTAT_TIMERVWCONTROLEUSUARIOS = 111,

            [Description("ESTAT_TIMERVWDIALOG")]
            ESTAT_TIMERVWDIALOG = 112,

            [Description("ESTAT_TIMERVWINFODIALOG")]
            ESTAT_TIMERVWINFODIALOG = 113,

            [Description("ESTAT_TIMERVWINFOTEXT")]
            ESTAT_TIMERVWINFOTEXT = 114,

            [Description("ESTAT_TIMERVWTEXTINPUT")]
            ESTAT_TIMERVWTEXTINPUT = 115,

            [Description("ESTAT_TIMERVWTRANSACOES")]
            ESTAT_TIMERVWTRANSACOES = 116,

            /// <summary>
            /// For example, a new member numbered 118 would pass Enum.IsDefined and add seconds,
            /// with no change to AdicionaEvento.
            /// </summary>
            [Description("ESTAT_TIMERVWUSUARIOS")]
            ESTAT_TIMERVWUSUARIOS = 117,
        }
    }
}
