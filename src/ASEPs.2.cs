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
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82100))
            {
                // Each result index belongs to the test directly above it. When adding, removing
                // or moving a pair, keep both lines together, or one identifier will get another
                // entry's name.
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82120);
            }
            // Tests run top to bottom and the first match returns. If two tests ever produce the
            // same identifier, only the earlier pair's name can be returned, and the later pair is
            // never reached.
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82140))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82158);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82176))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82212);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82260))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82304);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82362))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82418);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82480))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82544);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82616))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82690);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82774))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82842);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82920))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(82992);
            }
            // Every test fetches its key from the table again on each call. Nothing is cached
            // here, so a match near the bottom costs one lookup for every pair above it.
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83072))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83152);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83242))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83298);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83350))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83414);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83476))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83550);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83624))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83692);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83760))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83832);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83902))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83918);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83966))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(83990);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84046))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84074);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84134))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84166);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84214))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84254);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84328))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84350);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84404))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84438);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84506))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84536);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84600))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84636);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84708))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84744);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84814))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84852);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84894))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84920);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(84950))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85010);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85078))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85112);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85148))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85186);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85228))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85264);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85302))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85340);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85380))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85436);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85496))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85538);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85584))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85616);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85650))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85698);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85758))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85800);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85846))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85888);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85934))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(85984);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86042))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86096);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86156))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86196);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86240))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86296);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86360))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86386);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86414))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86458);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86528))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86560);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86594))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86630);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86668))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86692);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86762))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86778);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86826))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86848);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86870))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86894);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86918))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86946);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(86976))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87012);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87052))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87090);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87132))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87182);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87236))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87270);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87306))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87346);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87390))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87442);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87498))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87542);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87590))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87618);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87648))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87698);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87754))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87802);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87854))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87906);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(87964))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88014);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88068))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88122);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88182))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88220);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88262))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88306);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88356))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88406);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88462))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88510);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88564))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88622);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88684))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88716);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88750))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88796);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88846))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88872);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88900))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88942);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(88988))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89020);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89070))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89112);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89156))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89196);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89242))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89294);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89352))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89388);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89428))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89450);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89474))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89500);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89528))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89552);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89578))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89630);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89690))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89740);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89794))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89846);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89904))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(89962);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90026))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90064);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90104))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90154);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90208))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90246);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90286))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90334);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90384))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90428);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90492))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90528);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90566))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90608);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90652))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90706);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90764))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90794);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90848))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90898);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90954))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(90994);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91038))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91084);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91134))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91182);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91234))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91276);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91322))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91354);
            }
            if (location == e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91388))
            {
                return e3nXyWx54eXrMCJOPu.eAcKHQHop2SvdpjExo.cQNI9kbxsF(91426);
            }
            // Identifiers with no listed pair are returned exactly as given, so the caller can
            // still show the raw identifier. A null argument comes back as null. An unknown
            // identifier costs all 101 key lookups before reaching this line.
            return location;
                }
    }
}
