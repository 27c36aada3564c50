/*
 * Lists every statistics tag as an int-valued enum nested in a holder class, which the logic file
 * imports with a using static directive. The numeric value decides how a tag is counted: values
 * below 100 are incremented by one per event, while values from 100 up add elapsed seconds. The
 * stored row key is the member name obtained through Enum.GetName. Each Description text repeats
 * its member name, so reading names or descriptions yields the same string. Undefined values are
 * refused by the logic's Enum.IsDefined check, so the gaps in the numbering are unusable as tags.
 */
using System.ComponentModel;

namespace Estatistica.Valores
{
    /// <summary>
    /// Holds no members besides the enum and only serves as its container.
    /// </summary>
    public class TagsEstatistica
    {
        /// <summary>
        /// The int base type lets callers pass plain integers, which are then validated against
        /// these values.
        /// </summary>
        public enum Tags : int
        {
            //Até 99 não contém contador de tempo na TAG
            [Description("ESTAT_BTNOK")]
            ESTAT_BTNOK = 0,
            /// <summary>
            /// Unassigned members take the previous value plus one, so BTNUP is 1, DOWN 2, RIGHT 3
            /// and LEFT 4.
            /// </summary>
            [Description("ESTAT_BTNUP")]
            ESTAT_BTNUP,
            [Description("ESTAT_BTNDOWN")]
            ESTAT_BTNDOWN,
            [Description("ESTAT_BTNRIGHT")]
            ESTAT_BTNRIGHT,
            [Description("ESTAT_BTNLEFT")]
            ESTAT_BTNLEFT,
            /// <summary>
            /// The digit buttons run downward by name but upward by value: D9 is 5 and D1 is 13.
            /// </summary>
            [Description("ESTAT_BTND9")]
            ESTAT_BTND9,
            [Description("ESTAT_BTND8")]
            ESTAT_BTND8,
            [Description("ESTAT_BTND7")]
            ESTAT_BTND7,
            [Description("ESTAT_BTND6")]
            ESTAT_BTND6,
            [Description("ESTAT_BTND5")]
            ESTAT_BTND5,
            [Description("ESTAT_BTND4")]
            ESTAT_BTND4,
            [Description("ESTAT_BTND3")]
            ESTAT_BTND3,
            [Description("ESTAT_BTND2")]
            ESTAT_BTND2,
            [Description("ESTAT_BTND1")]
            ESTAT_BTND1,
            /// <summary>
            /// MOUSEUP takes 14, and the capture members that follow run from 15 to 19.
            /// </summary>
            [Description("ESTAT_MOUSEUP")]
            ESTAT_MOUSEUP,
            [Description("ESTAT_CAPMENU")]
            ESTAT_CAPMENU,
            [Description("ESTAT_CAPQRCODE")]
            ESTAT_CAPQRCODE,
            [Description("ESTAT_CAPDIGITADA")]
            ESTAT_CAPDIGITADA,
            [Description("ESTAT_BTNENVIACAP")]
            ESTAT_BTNENVIACAP,
            [Description("ESTAT_CAPDISPLAY")]
            ESTAT_CAPDISPLAY,
            /// <summary>
            /// The explicit 62 breaks the implicit sequence after CAPDISPLAY at 19, so the next
            /// member needs its own value.
            /// </summary>
            [Description("ESTAT_PROGRESSBAR")]
            ESTAT_PROGRESSBAR = 62,
            /// <summary>
            /// The explicit 20 restarts numbering right after CAPDISPLAY. Without it, this member
            /// would take 63 and the later members would climb past 99 into the timed range.
            /// </summary>
            [Description("ESTAT_VIEWATIVATERMINAL")]
            ESTAT_VIEWATIVATERMINAL = 20,
            [Description("ESTAT_VIEWCONFIG")]
            ESTAT_VIEWCONFIG,
            [Description("ESTAT_VIEWCONTROLEUSUARIOS")]
            ESTAT_VIEWCONTROLEUSUARIOS,
            [Description("ESTAT_VIEWDIALOG")]
            ESTAT_VIEWDIALOG,
            [Description("ESTAT_VIEWDOWNLOAD")]
            ESTAT_VIEWDOWNLOAD,
            [Description("ESTAT_VIEWINFODIALOG")]
            ESTAT_VIEWINFODIALOG,
            [Description("ESTAT_VIEWPRINCIPAL")]
            ESTAT_VIEWPRINCIPAL,
            [Description("ESTAT_VIEWTEXTINPUT")]
            ESTAT_VIEWTEXTINPUT,
            [Description("ESTAT_VIEWTRANSACOES")]
            ESTAT_VIEWTRANSACOES,
            [Description("ESTAT_VIEWUSUARIOINPUT")]
            ESTAT_VIEWUSUARIOINPUT,
            [Description("ESTAT_VIEWINFOTEXT")]
            ESTAT_VIEWINFOTEXT,
            /// <summary>
            /// Like the view members before it, INPUTAMBIENTE is counted per event; it has value
            /// 31.
            /// </summary>
            [Description("ESTAT_INPUTAMBIENTE")]
            ESTAT_INPUTAMBIENTE,
            [Description("ESTAT_BTNCONTROLEUSUARIOS")]
            ESTAT_BTNCONTROLEUSUARIOS,
            [Description("ESTAT_BTNALTERARSENHALOJISTA")]
            ESTAT_BTNALTERARSENHALOJISTA,
            [Description("ESTAT_BTNTESTARIMPRESSAO")]
            ESTAT_BTNTESTARIMPRESSAO,
            [Description("ESTAT_BTNIMPRESSAO")]
            ESTAT_BTNIMPRESSAO,
            [Description("ESTAT_BTNZERARTERMINAL")]
            ESTAT_BTNZERARTERMINAL,
            [Description("ESTAT_BTNTESTARPINPAD")]
            ESTAT_BTNTESTARPINPAD,
            [Description("ESTAT_BTNINSTALARPROTECAO")]
            ESTAT_BTNINSTALARPROTECAO,
            [Description("ESTAT_BTNSALVARCONFIG")]
            ESTAT_BTNSALVARCONFIG,
            /// <summary>
            /// BTNATIVAR is 40. Renumbering any member keeps its stored name but changes the int
            /// callers must pass.
            /// </summary>
            [Description("ESTAT_BTNATIVAR")]
            ESTAT_BTNATIVAR,
            [Description("ESTAT_BTNREMOVERUSUARIO")]
            ESTAT_BTNREMOVERUSUARIO,
            [Description("ESTAT_BTNADICIONARUSUARIO")]
            ESTAT_BTNADICIONARUSUARIO,
            [Description("ESTAT_BTNEDITARUSUARIO")]
            ESTAT_BTNEDITARUSUARIO,
            [Description("ESTAT_BTNSALVARUSUARIO")]
            ESTAT_BTNSALVARUSUARIO,
            [Description("ESTAT_CKBHABILITACONTROLEUSUARIOS")]
            ESTAT_CKBHABILITACONTROLEUSUARIOS,
            [Description("ESTAT_BTNSALVAREDITARUSUARIOS")]
            ESTAT_BTNSALVAREDITARUSUARIOS,
            [Description("ESTAT_BTNCANCELAR")]
            ESTAT_BTNCANCELAR,
            [Description("ESTAT_BTNCONFIG")]
            ESTAT_BTNCONFIG,
            [Description("ESTAT_BTNTRANSACOES")]
            ESTAT_BTNTRANSACOES,
            [Description("ESTAT_BTNACESSAPORTAL")]
            ESTAT_BTNACESSAPORTAL,
            [Description("ESTAT_BTNDEBUGATUALIZAAPP")]
            ESTAT_BTNDEBUGATUALIZAAPP,
            [Description("ESTAT_BTNATUALIZATRANSACOES")]
            ESTAT_BTNATUALIZATRANSACOES,
            [Description("ESTAT_BTNCONTINUARTRANSACOES")]
            ESTAT_BTNCONTINUARTRANSACOES,
            [Description("ESTAT_CKBTRANSACOES")]
            ESTAT_CKBTRANSACOES,
            [Description("ESTAT_BTNPESQUISAUSUARIO")]
            ESTAT_BTNPESQUISAUSUARIO,
            [Description("ESTAT_CKBGERENCIALUSR")]
            ESTAT_CKBGERENCIALUSR,
            [Description("ESTAT_CKBADMUSR")]
            ESTAT_CKBADMUSR,
            /// <summary>
            /// VIEWDATETIME is 58, followed by the last counted members at 59 to 61.
            /// </summary>
            [Description("ESTAT_VIEWDATETIME")]
            ESTAT_VIEWDATETIME,
            [Description("ESTAT_BTNACESSAPORTALWHITELABEL")]
            ESTAT_BTNACESSAPORTALWHITELABEL,
            [Description("ESTAT_BTNXCLOSE")]
            ESTAT_BTNXCLOSE,
            /// <summary>
            /// The last counted member has value 61 and ESTAT_PROGRESSBAR has 62, so a new counter
            /// takes a value from 63 up to 99. A member at 100 or more would be summed as seconds
            /// instead of counted.
            /// </summary>
            [Description("ESTAT_BTNATUALIZARVERSAOPGWEBLIB")]
            ESTAT_BTNATUALIZARVERSAOPGWEBLIB,

            //Maior ou igual à 100 contém contador de tempo na TAG
            [Description("ESTAT_TIMERVWCAPTURADIGITADA")]
            ESTAT_TIMERVWCAPTURADIGITADA = 100,
            /// <summary>
            /// Timed members continue implicitly from 100, so CAPTURAMENU is 101 and CAPTURAQRCODE
            /// 102.
            /// </summary>
            [Description("ESTAT_TIMERVWCAPTURAMENU")]
            ESTAT_TIMERVWCAPTURAMENU,
            [Description("ESTAT_TIMERVWCAPTURAQRCODE")]
            ESTAT_TIMERVWCAPTURAQRCODE,
            [Description("ESTAT_TIMERVWCAPTURADISPLAY")]
            ESTAT_TIMERVWCAPTURADISPLAY,
            [Description("ESTAT_TIMERVWCAPTURASENHA")]
            ESTAT_TIMERVWCAPTURASENHA,
            [Description("ESTAT_TIMERVWCAPTURACANCEL")]
            ESTAT_TIMERVWCAPTURACANCEL,
            /// <summary>
            /// RESETTERMINAL is 106; its elapsed seconds are summed like the capture timers.
            /// </summary>
            [Description("ESTAT_TIMERRESETTERMINAL")]
            ESTAT_TIMERRESETTERMINAL,
            [Description("ESTAT_TIMERMOTIVORESET")]
            ESTAT_TIMERMOTIVORESET,
            [Description("ESTAT_TIMERVWDOWNLOAD")]
            ESTAT_TIMERVWDOWNLOAD,
            [Description("ESTAT_TIMERVWATIVATER")]
            ESTAT_TIMERVWATIVATER,
            [Description("ESTAT_TIMERVWCONFIG")]
            ESTAT_TIMERVWCONFIG,
            /// <summary>
            /// CONTROLEUSUARIOS is 111. Inserting a member above it would shift every later timed
            /// value.
            /// </summary>
            [Description("ESTAT_TIMERVWCONTROLEUSUARIOS")]
            ESTAT_TIMERVWCONTROLEUSUARIOS,
            [Description("ESTAT_TIMERVWDIALOG")]
            ESTAT_TIMERVWDIALOG,
            [Description("ESTAT_TIMERVWINFODIALOG")]
            ESTAT_TIMERVWINFODIALOG,
            [Description("ESTAT_TIMERVWINFOTEXT")]
            ESTAT_TIMERVWINFOTEXT,
            [Description("ESTAT_TIMERVWTEXTINPUT")]
            ESTAT_TIMERVWTEXTINPUT,
            [Description("ESTAT_TIMERVWTRANSACOES")]
            ESTAT_TIMERVWTRANSACOES,
            /// <summary>
            /// The last timed member is 117, so a new timed member appended after it takes 118 and
            /// passes the validation with no other change.
            /// </summary>
            [Description("ESTAT_TIMERVWUSUARIOS")]
            ESTAT_TIMERVWUSUARIOS
        }
    }        
}
