using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System.Data.Odbc;
using System.ServiceProcess;

namespace CalnoVik {
    sealed partial class ASEPs {
        /// <summary>
        /// Maps an autostart location identifier to its display name using a fixed list of
        /// identifier/name pairs tested in order. NoInlining stops the JIT from folding this method
        /// into its callers, so it always runs as a separate call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public static string GetFriendlyName(string location) {
            // Each test uses string ==, an ordinal, case-sensitive comparison of contents. An
            // identifier that differs from a listed one only in letter case or surrounding
            // whitespace matches nothing and falls through to the final return. A null location is
            // unequal to every non-null entry.
            if (location == StringProtection.StringTable.Get(82100))
            {
                // Each result index belongs to the test directly above it. When adding, removing
                // or moving a pair, keep both lines together, or one identifier will get another
                // entry's name.
                return StringProtection.StringTable.Get(82120);
            }
            // Tests run top to bottom and the first match returns. If two tests ever produce the
            // same identifier, only the earlier pair's name can be returned, and the later pair is
            // never reached.
            if (location == StringProtection.StringTable.Get(82140))
            {
                return StringProtection.StringTable.Get(82158);
            }
            if (location == StringProtection.StringTable.Get(82176))
            {
                return StringProtection.StringTable.Get(82212);
            }
            if (location == StringProtection.StringTable.Get(82260))
            {
                return StringProtection.StringTable.Get(82304);
            }
            if (location == StringProtection.StringTable.Get(82362))
            {
                return StringProtection.StringTable.Get(82418);
            }
            if (location == StringProtection.StringTable.Get(82480))
            {
                return StringProtection.StringTable.Get(82544);
            }
            if (location == StringProtection.StringTable.Get(82616))
            {
                return StringProtection.StringTable.Get(82690);
            }
            if (location == StringProtection.StringTable.Get(82774))
            {
                return StringProtection.StringTable.Get(82842);
            }
            if (location == StringProtection.StringTable.Get(82920))
            {
                return StringProtection.StringTable.Get(82992);
            }
            // Every test fetches its key from the table again on each call. Nothing is cached
            // here, so a match near the bottom costs one lookup for every pair above it.
            if (location == StringProtection.StringTable.Get(83072))
            {
                return StringProtection.StringTable.Get(83152);
            }
            if (location == StringProtection.StringTable.Get(83242))
            {
                return StringProtection.StringTable.Get(83298);
            }
            if (location == StringProtection.StringTable.Get(83350))
            {
                return StringProtection.StringTable.Get(83414);
            }
            if (location == StringProtection.StringTable.Get(83476))
            {
                return StringProtection.StringTable.Get(83550);
            }
            if (location == StringProtection.StringTable.Get(83624))
            {
                return StringProtection.StringTable.Get(83692);
            }
            if (location == StringProtection.StringTable.Get(83760))
            {
                return StringProtection.StringTable.Get(83832);
            }
            if (location == StringProtection.StringTable.Get(83902))
            {
                return StringProtection.StringTable.Get(83918);
            }
            if (location == StringProtection.StringTable.Get(83966))
            {
                return StringProtection.StringTable.Get(83990);
            }
            if (location == StringProtection.StringTable.Get(84046))
            {
                return StringProtection.StringTable.Get(84074);
            }
            if (location == StringProtection.StringTable.Get(84134))
            {
                return StringProtection.StringTable.Get(84166);
            }
            if (location == StringProtection.StringTable.Get(84214))
            {
                return StringProtection.StringTable.Get(84254);
            }
            if (location == StringProtection.StringTable.Get(84328))
            {
                return StringProtection.StringTable.Get(84350);
            }
            if (location == StringProtection.StringTable.Get(84404))
            {
                return StringProtection.StringTable.Get(84438);
            }
            if (location == StringProtection.StringTable.Get(84506))
            {
                return StringProtection.StringTable.Get(84536);
            }
            if (location == StringProtection.StringTable.Get(84600))
            {
                return StringProtection.StringTable.Get(84636);
            }
            if (location == StringProtection.StringTable.Get(84708))
            {
                return StringProtection.StringTable.Get(84744);
            }
            if (location == StringProtection.StringTable.Get(84814))
            {
                return StringProtection.StringTable.Get(84852);
            }
            if (location == StringProtection.StringTable.Get(84894))
            {
                return StringProtection.StringTable.Get(84920);
            }
            if (location == StringProtection.StringTable.Get(84950))
            {
                return StringProtection.StringTable.Get(85010);
            }
            if (location == StringProtection.StringTable.Get(85078))
            {
                return StringProtection.StringTable.Get(85112);
            }
            if (location == StringProtection.StringTable.Get(85148))
            {
                return StringProtection.StringTable.Get(85186);
            }
            if (location == StringProtection.StringTable.Get(85228))
            {
                return StringProtection.StringTable.Get(85264);
            }
            if (location == StringProtection.StringTable.Get(85302))
            {
                return StringProtection.StringTable.Get(85340);
            }
            if (location == StringProtection.StringTable.Get(85380))
            {
                return StringProtection.StringTable.Get(85436);
            }
            if (location == StringProtection.StringTable.Get(85496))
            {
                return StringProtection.StringTable.Get(85538);
            }
            if (location == StringProtection.StringTable.Get(85584))
            {
                return StringProtection.StringTable.Get(85616);
            }
            if (location == StringProtection.StringTable.Get(85650))
            {
                return StringProtection.StringTable.Get(85698);
            }
            if (location == StringProtection.StringTable.Get(85758))
            {
                return StringProtection.StringTable.Get(85800);
            }
            if (location == StringProtection.StringTable.Get(85846))
            {
                return StringProtection.StringTable.Get(85888);
            }
            if (location == StringProtection.StringTable.Get(85934))
            {
                return StringProtection.StringTable.Get(85984);
            }
            if (location == StringProtection.StringTable.Get(86042))
            {
                return StringProtection.StringTable.Get(86096);
            }
            if (location == StringProtection.StringTable.Get(86156))
            {
                return StringProtection.StringTable.Get(86196);
            }
            if (location == StringProtection.StringTable.Get(86240))
            {
                return StringProtection.StringTable.Get(86296);
            }
            if (location == StringProtection.StringTable.Get(86360))
            {
                return StringProtection.StringTable.Get(86386);
            }
            if (location == StringProtection.StringTable.Get(86414))
            {
                return StringProtection.StringTable.Get(86458);
            }
            if (location == StringProtection.StringTable.Get(86528))
            {
                return StringProtection.StringTable.Get(86560);
            }
            if (location == StringProtection.StringTable.Get(86594))
            {
                return StringProtection.StringTable.Get(86630);
            }
            if (location == StringProtection.StringTable.Get(86668))
            {
                return StringProtection.StringTable.Get(86692);
            }
            if (location == StringProtection.StringTable.Get(86762))
            {
                return StringProtection.StringTable.Get(86778);
            }
            if (location == StringProtection.StringTable.Get(86826))
            {
                return StringProtection.StringTable.Get(86848);
            }
            if (location == StringProtection.StringTable.Get(86870))
            {
                return StringProtection.StringTable.Get(86894);
            }
            if (location == StringProtection.StringTable.Get(86918))
            {
                return StringProtection.StringTable.Get(86946);
            }
            if (location == StringProtection.StringTable.Get(86976))
            {
                return StringProtection.StringTable.Get(87012);
            }
            if (location == StringProtection.StringTable.Get(87052))
            {
                return StringProtection.StringTable.Get(87090);
            }
            if (location == StringProtection.StringTable.Get(87132))
            {
                return StringProtection.StringTable.Get(87182);
            }
            if (location == StringProtection.StringTable.Get(87236))
            {
                return StringProtection.StringTable.Get(87270);
            }
            if (location == StringProtection.StringTable.Get(87306))
            {
                return StringProtection.StringTable.Get(87346);
            }
            if (location == StringProtection.StringTable.Get(87390))
            {
                return StringProtection.StringTable.Get(87442);
            }
            if (location == StringProtection.StringTable.Get(87498))
            {
                return StringProtection.StringTable.Get(87542);
            }
            if (location == StringProtection.StringTable.Get(87590))
            {
                return StringProtection.StringTable.Get(87618);
            }
            if (location == StringProtection.StringTable.Get(87648))
            {
                return StringProtection.StringTable.Get(87698);
            }
            if (location == StringProtection.StringTable.Get(87754))
            {
                return StringProtection.StringTable.Get(87802);
            }
            if (location == StringProtection.StringTable.Get(87854))
            {
                return StringProtection.StringTable.Get(87906);
            }
            if (location == StringProtection.StringTable.Get(87964))
            {
                return StringProtection.StringTable.Get(88014);
            }
            if (location == StringProtection.StringTable.Get(88068))
            {
                return StringProtection.StringTable.Get(88122);
            }
            if (location == StringProtection.StringTable.Get(88182))
            {
                return StringProtection.StringTable.Get(88220);
            }
            if (location == StringProtection.StringTable.Get(88262))
            {
                return StringProtection.StringTable.Get(88306);
            }
            if (location == StringProtection.StringTable.Get(88356))
            {
                return StringProtection.StringTable.Get(88406);
            }
            if (location == StringProtection.StringTable.Get(88462))
            {
                return StringProtection.StringTable.Get(88510);
            }
            if (location == StringProtection.StringTable.Get(88564))
            {
                return StringProtection.StringTable.Get(88622);
            }
            if (location == StringProtection.StringTable.Get(88684))
            {
                return StringProtection.StringTable.Get(88716);
            }
            if (location == StringProtection.StringTable.Get(88750))
            {
                return StringProtection.StringTable.Get(88796);
            }
            if (location == StringProtection.StringTable.Get(88846))
            {
                return StringProtection.StringTable.Get(88872);
            }
            if (location == StringProtection.StringTable.Get(88900))
            {
                return StringProtection.StringTable.Get(88942);
            }
            if (location == StringProtection.StringTable.Get(88988))
            {
                return StringProtection.StringTable.Get(89020);
            }
            if (location == StringProtection.StringTable.Get(89070))
            {
                return StringProtection.StringTable.Get(89112);
            }
            if (location == StringProtection.StringTable.Get(89156))
            {
                return StringProtection.StringTable.Get(89196);
            }
            if (location == StringProtection.StringTable.Get(89242))
            {
                return StringProtection.StringTable.Get(89294);
            }
            if (location == StringProtection.StringTable.Get(89352))
            {
                return StringProtection.StringTable.Get(89388);
            }
            if (location == StringProtection.StringTable.Get(89428))
            {
                return StringProtection.StringTable.Get(89450);
            }
            if (location == StringProtection.StringTable.Get(89474))
            {
                return StringProtection.StringTable.Get(89500);
            }
            if (location == StringProtection.StringTable.Get(89528))
            {
                return StringProtection.StringTable.Get(89552);
            }
            if (location == StringProtection.StringTable.Get(89578))
            {
                return StringProtection.StringTable.Get(89630);
            }
            if (location == StringProtection.StringTable.Get(89690))
            {
                return StringProtection.StringTable.Get(89740);
            }
            if (location == StringProtection.StringTable.Get(89794))
            {
                return StringProtection.StringTable.Get(89846);
            }
            if (location == StringProtection.StringTable.Get(89904))
            {
                return StringProtection.StringTable.Get(89962);
            }
            if (location == StringProtection.StringTable.Get(90026))
            {
                return StringProtection.StringTable.Get(90064);
            }
            if (location == StringProtection.StringTable.Get(90104))
            {
                return StringProtection.StringTable.Get(90154);
            }
            if (location == StringProtection.StringTable.Get(90208))
            {
                return StringProtection.StringTable.Get(90246);
            }
            if (location == StringProtection.StringTable.Get(90286))
            {
                return StringProtection.StringTable.Get(90334);
            }
            if (location == StringProtection.StringTable.Get(90384))
            {
                return StringProtection.StringTable.Get(90428);
            }
            if (location == StringProtection.StringTable.Get(90492))
            {
                return StringProtection.StringTable.Get(90528);
            }
            if (location == StringProtection.StringTable.Get(90566))
            {
                return StringProtection.StringTable.Get(90608);
            }
            if (location == StringProtection.StringTable.Get(90652))
            {
                return StringProtection.StringTable.Get(90706);
            }
            if (location == StringProtection.StringTable.Get(90764))
            {
                return StringProtection.StringTable.Get(90794);
            }
            if (location == StringProtection.StringTable.Get(90848))
            {
                return StringProtection.StringTable.Get(90898);
            }
            if (location == StringProtection.StringTable.Get(90954))
            {
                return StringProtection.StringTable.Get(90994);
            }
            if (location == StringProtection.StringTable.Get(91038))
            {
                return StringProtection.StringTable.Get(91084);
            }
            if (location == StringProtection.StringTable.Get(91134))
            {
                return StringProtection.StringTable.Get(91182);
            }
            if (location == StringProtection.StringTable.Get(91234))
            {
                return StringProtection.StringTable.Get(91276);
            }
            if (location == StringProtection.StringTable.Get(91322))
            {
                return StringProtection.StringTable.Get(91354);
            }
            if (location == StringProtection.StringTable.Get(91388))
            {
                return StringProtection.StringTable.Get(91426);
            }
            // Identifiers with no listed pair are returned exactly as given, so the caller can
            // still show the raw identifier. A null argument comes back as null. An unknown
            // identifier costs all 101 key lookups before reaching this line.
            return location;
                }
    }
}
