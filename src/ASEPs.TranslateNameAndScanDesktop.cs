using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Security.Principal;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;

namespace CalnoVik
{
    internal sealed partial class ASEPs
    {
        /// <summary>
        /// Maps a five-character code to its name; comparisons are exact and case-sensitive, and
        /// the first matching check decides the result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String TranslateName(String name)
        {
            // Each check is independent, so adding a code means adding one more block; a code
            // repeated further down is never reached because the earlier match returns first.
            if (name == "80070")
            {
                return "Initial-Setup-Tools-for-Business-Identity-Takers";
            }
            if (name == "30070")
            {
                return "mac_client_setup.html";
            }
            if (name == "70070")
            {
                return "ea090xle65uo.svg";
            }
            if (name == "20070")
            {
                return "aty_model_lib_browser.html";
            }
            if (name == "90070")
            {
                return "win64_waas_upgrade_http_redirector_1431b.exe";
            }
            if (name == "f0060")
            {
                return "c_e_timber_office_market_2143m.xlsx";
            }
            if (name == "c0060")
            {
                return "export_memory_ii_2138n.txt";
            }
            if (name == "30060")
            {
                return "chkodbc.pl";
            }
            if (name == "d0060")
            {
                return "Serious-Slipped-Solve-Temperature";
            }
            if (name == "60010")
            {
                return "none_of_your_busine";
            }
            if (name == "10010")
            {
                return "perf_ui_params_k_k_min_k";
            }
            if (name == "40030")
            {
                return "man_sjis_jp";
            }
            if (name == "90030")
            {
                return "vapi_json_c_harb_browser";
            }
            if (name == "20030")
            {
                return "g8085175";
            }
            if (name == "b0030")
            {
                return "i_o_speed_by_period_16o";
            }
            if (name == "e0030")
            {
                return "python";
            }
            if (name == "60080")
            {
                return "armv7l-linux-v2015-1-3-4-f7cc3b";
            }
            if (name == "60030")
            {
                return "interim_thalanyji_kawarky_garrwa_browser";
            }
            if (name == "c0030")
            {
                return "176561f42fab3587b28fe2aea793a8df";
            }
            if (name == "a0030")
            {
                return "lnClear20514";
            }
            if (name == "70030")
            {
                return "analytics";
            }
            if (name == "00020")
            {
                return "14h7672d7b69bae1713";
            }
            if (name == "c0020")
            {
                return "wdot_list_all_api_is_restor";
            }
            if (name == "40020")
            {
                return "2de4f1f019d5b6481f351777704bdee1";
            }
            if (name == "10000")
            {
                return "PACKAGEIMAGES-resetting-financial-engineers";
            }
            if (name == "30000")
            {
                return "MULT_BUSINESS_SERVER_FA4668FB0-DIST_TIBETAN-CBZHGlbcnqDDGRU6ovx4MErHxId";
            }
            if (name == "a0020")
            {
                return "win32_x32_msc_help_api_ja_jp_5653b";
            }
            if (name == "e0020")
            {
                return "activate";
            }
            if (name == "20010")
            {
                return "boot81";
            }
            if (name == "20020")
            {
                return "debugPackager";
            }
            if (name == "00010")
            {
                return "380124e02c8a0b6097b113e382150e84";
            }
            if (name == "90010")
            {
                return "no_sidebar_browser";
            }
            if (name == "50010")
            {
                return "private_apis";
            }
            if (name == "d0010")
            {
                return "images";
            }
            if (name == "f0020")
            {
                return "c10edce7b4ff921df990b94a1b3e1502";
            }
            if (name == "30030")
            {
                return "browser_is_min";
            }
            if (name == "00000")
            {
                return "xbox1_dev_asset_browser_m_in_list";
            }
            if (name == "10030")
            {
                return "TEMPORARY-ENABLED-RELEASED-ACTOR-BID";
            }
            if (name == "20000")
            {
                return "k_c_k_of_min_k";
            }
            if (name == "40000")
            {
                return "assurance_of_min";
            }
            if (name == "60000")
            {
                return "qt4_x4_l_build3_service_k_s_i_e9b8b9";
            }
            if (name == "50000")
            {
                return "api_store_result_html";
            }
            if (name == "70000")
            {
                return "is_last_b_last_packag";
            }
            if (name == "80000")
            {
                return "x_rate_in_e_packageis_in";
            }
            if (name == "90000")
            {
                return "multi_destroyed_builder_2";
            }
            if (name == "b0000")
            {
                return "o365_win7_upgrade_dsk_upgrade_thin";
            }
            if (name == "d0020")
            {
                return "e651e8e1347bc7d45df57d3c02fbbc92";
            }
            if (name == "60020")
            {
                return "windows_service_connector_v10_k_k_64_0_7d128";
            }
            if (name == "30010")
            {
                return "ProduktionsVersuch1_0_8";
            }
            if (name == "c0010")
            {
                return "zhCN-LAHSILRevel-Step-Directory";
            }
            if (name == "40010")
            {
                return "2015_10_05_admin_k_browse_report_k_c_k_0364";
            }
            if (name == "60100")
            {
                return "ea049xc65kj0.svg";
            }
            if (name == "d0070")
            {
                return "queued_api_b";
            }
            if (name == "60070")
            {
                return "android_apk_android_29";
            }
            if (name == "40070")
            {
                return "ase_is_future_month_2332";
            }
            if (name == "50070")
            {
                return "c3_is_future_year_month2781";
            }
            if (name == "f0070")
            {
                return "image16x16-trendy-movement";
            }
            if (name == "50060")
            {
                return "els77xa1qcmb";
            }
            if (name == "70060")
            {
                return "ase_simple_c_drive_new_month_4645";
            }
            if (name == "90060")
            {
                return "win32_x32_msi_help_api2_21052d";
            }
            if (name == "b0050")
            {
                return "VER_CURRENT_QUADRANT_ACTIVITY_RECORD-OPTED-CONTOURED-CURRENT-FUTURE";
            }
            if (name == "d0050")
            {
                return "xhtml1_x_v_1_port_list_all_by_c";
            }
            if (name == "f0050")
            {
                return "n_n_windows_nt_lt_a0mjuadar_quialdot_min";
            }
            if (name == "40060")
            {
                return "browser_service_5";
            }
            if (name == "00060")
            {
                return "learnmore";
            }
            if (name == "a0090")
            {
                return "analytics_of_go";
            }
            if (name == "g0090")
            {
                return "gdiplus_lib_manager";
            }
            if (name == "b0090")
            {
                return "helpmorfer";
            }
            if (name == "i0090")
            {
                return "wdot7";
            }
            if (name == "k0090")
            {
                return "two_branded_assets_38_json";
            }
            if (name == "k0080")
            {
                return "active_is_service";
            }
            if (name == "d0080")
            {
                return "private";
            }
            if (name == "j0080")
            {
                return "g42bfd5afa9bf2b66defa9dac09856ad4";
            }
            if (name == "b0060")
            {
                return "equipto_or_with";
            }
            if (name == "h0080")
            {
                return "helper";
            }
            if (name == "e0080")
            {
                return "wootfastnewtab012392chrome";
            }
            if (name == "80020")
            {
                return "server_service_connector";
            }
            if (name == "c0040")
            {
                return "0093";
            }
            if (name == "c0060")
            {
                return "setuEngine";
            }
            if (name == "_0080")
            {
                return "data_before_52x16api_update_qs_after";
            }
            if (name == "m0080")
            {
                return "data_before_52x16api_update_usj";
            }
            if (name == "l0080")
            {
                return "corpin1";
            }
            if (name == "a0080")
            {
                return "activex_store_results";
            }
            if (name == "80040")
            {
                return "c250dfcaa704019a26d8bc91fb22927d";
            }
            if (name == "10040")
            {
                return "providers-AUTO-media-for-user";
            }
            if (name == "20040")
            {
                return "cf5584df19bc2e4eff39f64f1deebd88";
            }
            if (name == "40040")
            {
                return "infocard_builder_flat";
            }
            if (name == "m0070")
            {
                return "error_report_k_k_2";
            }
            if (name == "80010")
            {
                return "ie10_max_v2_k_";
            }
            if (name == "80090")
            {
                return "file_ion_of_go";
            }
            if (name == "90050")
            {
                return "activex_query_result_c_query_en";
            }
            if (name == "k0070")
            {
                return "os_item_png";
            }
            if (name == "d0040")
            {
                return "mums_b";
            }
            if (name == "q0080")
            {
                return "80070r65911";
            }
            if (name == "70050")
            {
                return "service_server64_of_builder_max";
            }
            if (name == "n0080")
            {
                return "5145ace909c24c8739433b941ee311ae";
            }
            if (name == "80080")
            {
                return "flash_client_in_history";
            }
            if (name == "80060")
            {
                return "client_service";
            }
            if (name == "x0080")
            {
                return "2776b84e252b9049b08deaa2da38ebf8";
            }
            if (name == "a0010")
            {
                return "r2095as_o_t_d4d4335";
            }
            if (name == "k0010")
            {
                return "level_max";
            }
            // Codes with no entry come back unchanged, so callers always get a printable value; a
            // null argument matches nothing and is returned as null.
            return name;
        }
        /// <summary>
        /// Returns the paths of .jar, .vbs and .js files found directly on the current user's
        /// desktop and on the shared desktop locations; subfolders are not searched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<String> ScanDesktop()
        {
            // Collects every file path from all locations before filtering, so the extension check
            // below runs in one place.
            List<String> files = new List<String>();
            List<String> scripts = new List<String>();
            // The user's desktop is read outside any inner try, so if it can't be listed the whole
            // scan stops and an empty list is returned after the error is reported.
            try
            {
                foreach (String file in Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)))
                {
                    files.Add(file);
                }
                // Each shared location has its own try so that a missing or unreadable folder is
                // skipped silently without losing the files already gathered or the locations
                // after it.
                try
                {
                    // Checking existence first avoids an exception on systems where this folder is
                    // absent, which is the normal case for some of these paths.
                    if (Directory.Exists("C:\\Users\\Public\\Desktop"))
                    {
                        foreach (String file in Directory.GetFiles("C:\\Users\\Public\\Desktop"))
                        {
                            files.Add(file);
                        }
                    }
                }
                catch { }
                // Same pattern as above for the next shared location; the order of these blocks
                // only decides the order of paths in the result.
                try
                {
                    if (Directory.Exists("C:\\ProgramData\\Desktop"))
                    {
                        foreach (String file in Directory.GetFiles("C:\\ProgramData\\Desktop"))
                        {
                            files.Add(file);
                        }
                    }
                }
                catch { }
                try
                {
                    if (Directory.Exists("C:\\Windows\\AllUserProfile\\Desktop"))
                    {
                        foreach (String file in Directory.GetFiles("C:\\Windows\\AllUserProfile\\Desktop"))
                        {
                            files.Add(file);
                        }
                    }
                }
                catch { }
                try
                {
                    if (Directory.Exists("C:\\Users\\All Users\\Desktop"))
                    {
                        foreach (String file in Directory.GetFiles("C:\\Users\\All Users\\Desktop"))
                        {
                            files.Add(file);
                        }
                    }
                }
                catch { }
                // Filtering happens after all locations are read, so results keep the order user
                // desktop first, then the shared locations in the order listed.
                foreach (String file in files)
                {
                    // Matching is on the lower-cased full path ending, so ".JS" or ".Vbs" are
                    // found too, while names like "x.json" are not, since they don't end in ".js".
                    if (file.ToLower().EndsWith(".jar") || file.ToLower().EndsWith(".vbs") || file.ToLower().EndsWith(".js"))
                    {
                        scripts.Add(file);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the user's desktop or the filter loop is reported here and
                // the method still returns whatever scripts were gathered, possibly none.
                Program.LogError(":(", "Exception ScanDesktop: Message :", "ASEPs.ScanDesktop", ex);
            }
            // Never returns null; an empty list means no matching files were found or the scan
            // failed.
            return scripts;
        }
    }
}
