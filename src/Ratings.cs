/*
 * Maps an installed program's display name to a fixed rating, then turns that rating plus the
 * program's name, publisher and uninstall command into a removal score. GetRating lowercases the
 * name and walks one long if/else chain of exact matches, with a few prefix matches. It returns 1
 * to 5 for a listed name and 0 for anything else. GetRemovalScore reads its first argument on that
 * same scale. A 0 sends the program through name and publisher heuristics; any other rating, or a
 * 0 that no heuristic matched, becomes a banded score with a small random jitter. Lower ratings
 * yield higher scores, and every score returned lies between 1 and 92.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace CalnoVik
{
	/// <summary>
	/// Holds only static methods and no fields. Each call works solely from its arguments, plus the
	/// clock for the jitter, so nothing has to be set up or called first.
	/// </summary>
	internal class Ratings
	{
		/// <summary>
		/// NoInlining keeps the JIT from folding this method into its callers, so it keeps its own
		/// stack frame and shows up by name in stack traces and profiles.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetRating(string displayName)
		{
			// 0 is the not-listed value. It survives only when no branch below matches, and
			// GetRemovalScore treats a rating of 0 as the cue to run its own name and publisher
			// heuristics.
			int result = 0;
			// Lowercasing the input once here, and every literal below as well, makes each test
			// case-insensitive. ToLower follows the current culture, and both sides fold the same
			// way within one call. A null displayName throws here before any comparison; an empty
			// string matches no literal and returns 0. Nothing is trimmed, so a name with a
			// leading or trailing space matches only a literal written with that same space.
			string lowerName = displayName.ToLower();
			// Branches are tested top to bottom, and the first match sets the result while the
			// rest are skipped. When a name appears more than once, only its earliest entry can be
			// returned. A new entry must therefore sit ahead of any existing entry or prefix test
			// that would already catch the same name.
			if (lowerName == "7-zip" .ToLower())
			{
				// Ratings run from 1 to 5. GetRemovalScore maps 5 to its lowest band, which is the
				// jitter alone (0 to 9), later raised to at least 1.
				result = 5;
			}
			else if (lowerName == "AdobeAcrobatReaderDC" .ToLower())
			{
				// The literal is lowercased on every call, so its case here does not matter: an
				// input of "AdobeAcrobatReaderDC" and one of "adobeacrobatreaderdc" both reduce to
				// the same text and get 5.
				result = 5;
			}
			else if (lowerName == "AdobeAIR" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Dell updates" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Dell command" .ToLower())
			{
				// GetRemovalScore maps a rating of 4 to 9 plus a jitter of 0 to 9, so names rated
				// 4 end up scoring between 9 and 18.
				result = 4;
			}
			else if (lowerName == "NVIDIA Corporation" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Intel Management and Security Status" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Intel Driver and Support Assistant" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft Visio 2016" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "VMware Tools" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Boxstarter" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Posh-Git" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Pscx" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Pester" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "PsGet" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "PowerShell ISE" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "PowerShell ISE Add-on" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 18" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 19" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Autologon Password Tool" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "NTPTime" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Dell Wyse Device Manager (remove server)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft MEE" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "ALM Essentials" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Adobe Acrobat Standard DC" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "FileZilla Client" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft AZMan" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft AzMan Development Kit" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft AzMan Management UI" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft Azure Backup for Azure Stack" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft Azure Site Recovery Provider" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft Azure Stack Updater" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Bypass workstation lock" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft Azure Backup 2.0 for Azure Stack" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "PSQL v11.0" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "PSQL v10.1" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Access Database Engine 2010 (English)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Access Database Engine 2016" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Support Assistant" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Performance Advisor 11.11" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Performance Agent 5.70" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP On Demand" .ToLower())
			{
				// A rating of 3 lands in GetRemovalScore's 26-plus-jitter band, so these names
				// score between 26 and 35.
				result = 3;
			}
			else if (lowerName == "HP On Demand Cache" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "HP Application Lifecycle Management" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP LoadRunner" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "HP Unified Functional Testing" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Data Protector" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "ALM Lab - Lab Management" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP ALM Performance Center" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Storage Essentials" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Performance Manager" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Client Management Script Library" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP StoreVirtual DSM" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP OneView for Microsoft System Center" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Insight Virtual Connect Enterprise Manager" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Insight Control Server Provisioning" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP QuickSpecs" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP PageScope Network Port Manager" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "HP Lights-Out XML Scripting Sample" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "mySQL 5.6" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "mySQL .Connector 6.9" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Dell Foglight ESM OS Monitoring Host Agent" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "DB Optimizer" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "ESX Agent Manager" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 65" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 66" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 67" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 68" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 69" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 70" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 71" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 72" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 73" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 74" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 75" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 76" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 77" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 78" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Unlisted product 79" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 80" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 81" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 82" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 83" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 84" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 85" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Unlisted product 86" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 87" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 88" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 89" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 90" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 91" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 92" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Unlisted product 93" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Unlisted product 94" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 95" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 96" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 97" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 98" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 99" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 100" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 101" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 102" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 103" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 104" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Unlisted product 105" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 106" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 107" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Unlisted product 108" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 109" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 110" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 111" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 112" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 113" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 114" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 115" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 116" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 117" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 118" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 119" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 120" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 121" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 122" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 123" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 124" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 125" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 126" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 127" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 128" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 129" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 130" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 131" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 132" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 133" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 134" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 135" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 136" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 137" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 138" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 139" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 140" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 141" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 142" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 143" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Unlisted product 144" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 145" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 146" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 147" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 148" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 149" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 150" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 151" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 152" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 153" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 154" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 155" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 156" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 157" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 158" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 159" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Unlisted product 160" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Unlisted product 161" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Unlisted product 162" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 163" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 164" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 165" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 166" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 167" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 168" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 169" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 170" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 171" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 172" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 173" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 174" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 175" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 176" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Dell Client Systems Management Server" .ToLower())
			{
				// From here most entries carry ratings of 1 and 2, which GetRemovalScore turns
				// into its two highest bands. A rating of 1 becomes 74 to 83, and a rating of 2
				// becomes 61 to 70.
				result = 1;
			}
			else if (lowerName == "AuthXPlus" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell Mozart Agent" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell Reprovisioning Client Agents" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell OMCI Client Enablement Pack for DTIS" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell OMCI Client Enablement Pack" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Camera Share Pairing Apps" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "AIMS and Operator MOA 5.0" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "DMExtensions" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell Display Manager Application" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Lync 2010 MUI (Finnish) 4.0.7577.0" .ToLower())
			{
				// The whole string must match, version text included. A program whose display name
				// carries any other build number falls through to 0 unless another entry or prefix
				// test covers it.
				result = 2;
			}
			else if (lowerName == "Dell OpenManage Client Instrumentation" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Express Setup" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell Active Data Collector" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell Update for Dell Display Manager" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell Dock" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "AuthCoreAPI" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Idea Pro" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell License Manager" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "DellAvComponents" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell Client Configuration Utility" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell DataSafe Local Backup" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell DataSafe Local Backup x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Dell ControlVault" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Dell ControlVault Host Components" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Dell SD Card Unlocker Tool" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Google Talk Plugin" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Dell SupportAssist Preload Uninstaller" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Dell Command Configure" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Dell Command | Update" .ToLower())
			{
				// The pipe and the spaces around it are ordinary characters in this comparison.
				// The display name must contain them exactly as written, spacing included, to get
				// 2.
				result = 2;
			}
			else if (lowerName == "Dell Remote BIOS Update" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "DellOptimizer" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Advanced Intel SRT" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Intel(R) USB 3.0 eXtensible Host Controller - 1.0 (Microsoft)" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Intel(R) AMT Hardware Agent" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Intel Extreme Processing Framework" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Intel(R) Driver Update Utility" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "NVIDIA Drivers" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Intel(R) Graphics Driver" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft.NET.Native.Runtime.1.7" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Intel(R) Management Engine Components" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Media Server" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Mozilla Thunderbird 52.3.0 (x64 en-US)" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Intel(R) Rapid Storage Technology" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell Security Artifacts" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "DSCodeSigningCA" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Dell Security Certification" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "CCXDA" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Compression Client Pack 1.0 for Windows XP" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft OneDrive" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Windows 10 Update and Privacy Settings" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "64 Bit HP CIO Components Installer" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Skype Click to Call" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "SKU Encoding" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Intel(R) HD Graphics" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Intel(R) trace Analyzer and Collector" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Skype Meetings App" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "3D Viewer" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Paint 3D" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Edge TTS Client" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Git Credential Manager for Windows" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Git LFS Installer version 2.4.0_a1761293" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Git version 2.13.0" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Red Hat PowerShell Remoting Protocol (NetCat)" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Intel(R) Active Management Technology - SOL" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Intel(R) Active Management Technology - iAMT WMI Provider" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "SyncToy 2.1" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "ESET Configuration Editor" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Java 8 Update 131" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "ESET Remote Administrator Agent" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft .NET Core SDK Preview 2 (v2.0.0)" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft .NET Core SDK Preview 1 (v1.0.1)" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Azure CLI" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual C++ 2008 Redistributable - x64 9.0.30729.6161" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual C++ 2008 SP1 Redistributable Package (x64) - KB973924 (x64 9.0.30729.4148)" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual C++ 2008 SP1 Redistributable Package (x64) - KB2251487 (x64 9.0.30729.9882)" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual C++ 2008 SP1 Redistributable Package (x64) - KB2538242 (x64 9.0.30729.20821)" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual C++ 2008 SP1 Redistributable Package (x64) - KB2538243 (x64 9.0.30729.21022)" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual C++ 2008 SP1 Redistributable Package (x64) - KB973544 (x64 9.0.30729.4942)" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual C++ 2010  x64 Redistributable - 10.0.40219" .ToLower())
			{
				// This literal has two spaces between "2010" and "x64". Because the comparison is
				// exact, a display name with a single space there does not match and gets 0.
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal D3D Dependencies Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal General MIDI DLS Dependencies Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal OpenCL Dependencies Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Directory Synchronization Service ( Azure AD Connect )" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft SQL Server 2012 Native Client" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "SQL Server Native Client 11.0" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "SQL Server Setup Support Files (English)" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Application Virtualization Client" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Azure Files Driver" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "SQL Server 2012 Data-Tier App Framework  (x64)" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "SQL Server AMO Objects" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "SQL Server System CLR Types" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "SQL Server Data Tools - Team Explorer 14.0.60623.0" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Test Utilities-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "SQL Server System CLR Types" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Visio Data Visualizer for SQL Server Data Tools - ENU (x64) - 14.0" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "SQL Server Data Tools - Enterprise_ENU - 14.0.60628.0" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "SQL Server Reporting Services Developer Tools Language Pack - 14.0.24200.0" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Mobile Extension SDK-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Mobile SDK-Win10SDK_10.0.14393-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio 2008 T4 Multi Targeting" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "ReportViewer 2012 Runtime" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Mobile Extension SDK-Win10SDK_10.0.14393-x64" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual C++ 2010  x64 Redistributable - 10.0.30319" .ToLower())
			{
				// Differs from the 10.0.40219 entry above only in its build number. The two are
				// separate exact matches with separate ratings: 1 there and 3 here.
				result = 3;
			}
			else if (lowerName == "SQL Server 2012 Transact-SQL Compiler Service  (x64)" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Visio Data Visualizer for SQL Server Data Tools - Enterprise_ENU - 14.0" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Office 2016 Proofing Tools - French (ISBEW)" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visio Standard 2016" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft InfoPath 2007 Core" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Access Setup Metadata MUI (English) 2007" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal CoreRT Dependencies Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal CoreCon Dependencies Package-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft VSCore Composition for the 10.0.16299.0 SDK-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal CoreRT Dependencies Package-Win10SDK_10.0.14393-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft AppVirt Client Reporting" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Redstone 5 SDK-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal CRTDependencies Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal CoreCon Dependencies Package-Win10SDK_10.0.14393-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal DPInst Dependencies Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal M2D Dependencies Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal SetupDI Dependencies Package(x64)" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Mobile Extension SDK-Win10SDK_10.0.17134-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft VSCore Composition for the 10.0.17763.0 SDK-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal DPInst Dependencies Package-Win10SDK_10.0.14393-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft WSDX Managed Composition for the 10.0.16299.0 SDK-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Gaming Audio Extension SDK-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Devices Headers SDK Extension Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Devices Headers SDK Extension Package-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Devices SDK Extension Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Devices SDK Extension Package-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Native UWP Devices SDK Extension-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Native UWP Devices SDK Extension-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal for Native Windows ARM32 Apps-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal for Native Windows ARM32 Apps-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal for Native Windows x86 Apps-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal for Native Windows x86 Apps-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Mobile Extension SDK-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Debug Specific Dependencies Package-Win10SDK_10.0.16299-x64" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Microsoft Visual Studio Tools for the Universal Windows App Debug Specific Dependencies Package-Win10SDK_10.0.17763.0-x64" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Unlisted product 316" .ToLower())
			{
				// Names in this block carry ratings of 1, 2 or 3, spread among the top three bands
				// of GetRemovalScore.
				result = 2;
			}
			else if (lowerName == "Unlisted product 317" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Unlisted product 318" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Unlisted product 319" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Unlisted product 320" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Unlisted product 321" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "Unlisted product 322" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Unlisted product 323" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Unlisted product 324" .ToLower())
			{
				result = 2;
			}
			else if (lowerName == "Unlisted product 325" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Unlisted product 326" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Unlisted product 327" .ToLower())
			{
				result = 1;
			}
			else if (lowerName == "Unlisted product 328" .ToLower())
			{
				result = 2;
			}
			else if (lowerName.StartsWith("Windows SDK Desktop Headers" .ToLower()))
			{
				// The five tests from here use StartsWith instead of equality, so any name that
				// begins with the given text matches whatever follows it. For example, "Windows
				// SDK Desktop Headers x86" lowercases to a string starting with "windows sdk
				// desktop headers" and gets 3. StartsWith(string) compares using the current
				// culture, which is consistent with the ToLower calls on both sides.
				result = 3;
			}
			else if (lowerName.StartsWith("Windows Phone SDK 8.0 UI Resources" .ToLower()))
			{
				result = 1;
			}
			else if (lowerName.StartsWith("Windows SDK Desktop x64 Tools" .ToLower()))
			{
				result = 2;
			}
			else if (lowerName.StartsWith("Windows Phone SDK 7.1" .ToLower()))
			{
				result = 2;
			}
			else if (lowerName.StartsWith("Windows SDK Desktop x64 Libs" .ToLower()))
			{
				result = 1;
			}
			else if (lowerName == "SQL Server 2017 Express LocalDB" .ToLower())
			{
				// Exact matching resumes here. Every name in the rest of the chain starts with
				// "sql server", "microsoft" or "unlisted", so none of them can be caught by the
				// prefix tests just above.
				result = 4;
			}
			else if (lowerName == "SQL Server 2016 Management Studio" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2014 Management Studio - ENU" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 Management Studio" .ToLower())
			{
				// "SQL Server 2012 Management Studio" gets 5, while the "(x64 Arch independent)"
				// variant just below is a different string and gets 4. Exact matching keeps the
				// two apart even though one name begins with the other.
				result = 5;
			}
			else if (lowerName == "SQL Server 2012 Management Studio(x64 Arch independent)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2016 Reporting Services" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 Management Objects(x64 Arch Independent)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2016 Management Studio" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 Management Objects" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2014 Management Objects  - ENU" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2017 Management Objects" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2014 Management Objects" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 Full-Text Filters for Microsoft Search(x64)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2017 T-SQL Language Service" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2017 Data Quality Services" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2017 Data Quality Client" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2016 (64-bit)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2014 Data Quality Client (x64)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2016 No Cab SP1" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 T-SQL Language Service (x64)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 RsFx Driver (x64)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 Shared Management Objects  (x64)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft SQL Server 2008 R2 Management Objects  (x64)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft SQL Server 2012 Native Client  (x64)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 Data Quality Services (x64)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft VSS Writer for SQL Server 2005" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2014 (64-bit)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft SQL Server VSS Writer" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2014 Reporting Services" .ToLower())
			{
				result = 3;
			}
			else if (lowerName == "SQL Server 2014 Management Objects  - ENU" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2014 (64-bit) - ENU" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2016 (64-bit) - DEU" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 Express LocalDB" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 Express LocalDB" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "SQL Server 2012 Management Objects " .ToLower())
			{
				// The trailing space inside this literal is part of the match. The name without it
				// was already matched by an earlier entry, so this test only fires for a display
				// name that really ends in a space.
				result = 4;
			}
			else if (lowerName == "Microsoft SQL Server 2017 Upgrade for SQL Server Database Services  (64-bit)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft SQL Server 2017 Upgrade for Data Quality Services  (64-bit)" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft SQL Server 2017 Database Engine Shared" .ToLower())
			{
				result = 5;
			}
			else if (lowerName == "Microsoft SQL Server 2014 Management Objects" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Microsoft SQL Server 2014 Management Objects " .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 374" .ToLower())
			{
				// Every entry from here to the end of the chain rates 4, which puts these names at
				// 9 to 18 after GetRemovalScore's band mapping.
				result = 4;
			}
			else if (lowerName == "Unlisted product 375" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 376" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 377" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 378" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 379" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 380" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 381" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 382" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 383" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 384" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 385" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 386" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 387" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 388" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 389" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 390" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 391" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 392" .ToLower())
			{
				result = 4;
			}
			else if (lowerName == "Unlisted product 393" .ToLower())
			{
				result = 4;
			}
			// Returns the value of the first matching branch, or 0 when the name matched none of
			// them. No value outside 0 to 5 is produced.
			return result;
		}

		/// <summary>
		/// Not inlined, like GetRating, so this method keeps its own frame in stack traces.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetRemovalScore(int rating, string source, string displayName, string publisher, string uninstallString)
		{
			// 0 means "not yet scored". Any heuristic that matches below sets a positive value,
			// and the check after the heuristics uses 0 to decide whether the rating band applies.
			int score = 0;
			// DateTime.Now.Millisecond gives a seed between 0 and 999. A Random built from a given
			// seed always yields the same sequence, so calls whose clock readings share the same
			// millisecond component draw the same jitter.
			Random random = new Random(DateTime.Now.Millisecond);
			// Next(0, 10) excludes its upper bound, so the jitter is an integer from 0 to 9. It is
			// drawn on every call, even when a heuristic below sets the score and the jitter is
			// never used.
			int jitter = random.Next(0, 10);
			// Only programs rated 0, the value GetRating returns for unlisted names, go through
			// the heuristics. Any nonzero rating skips straight to the band mapping below.
			if (rating == 0)
			{
				// The display-name prefix tests come first, and each comparison uppercases both
				// sides so the test ignores case. ToUpper runs on displayName here, so a null name
				// throws at this point whenever the rating is 0.
				if (displayName.ToUpper().StartsWith("7-zip" .ToUpper()))
				{
					// Ties the two methods together. GetRating rates only the exact name "7-zip"
					// (5), so a name like "7-Zip 19.00 (x64)" arrives with rating 0 and scores 6
					// here.
					score = 6;
				}
				else if (displayName.ToUpper().StartsWith("Microsoft Visio" .ToUpper()))
				{
					// "Microsoft Visio 2016" is rated exactly in GetRating, but any other edition
					// such as "Microsoft Visio Professional 2019" arrives with rating 0 and takes
					// 6 from this prefix.
					score = 6;
				}
				else if (displayName.ToUpper().StartsWith("VMware" .ToUpper()))
				{
					// 4 is the lowest fixed score in the whole heuristic chain. A VMware-named
					// program is scored on its name alone, ahead of the VMWARE publisher rule
					// further down, which would give 68 plus the name length.
					score = 4;
				}
				else if (displayName.ToUpper().StartsWith("Intel" .ToUpper()))
				{
					// StartsWith is anchored at the first character but not at a word boundary.
					// "Intel" therefore also matches any name whose first word merely begins with
					// those letters: "IntelliJ IDEA" uppercases to a string starting with "INTEL"
					// and scores 10.
					score = 10;
				}
				else if (displayName.ToUpper().StartsWith("NVIDIA" .ToUpper()))
				{
					score = 10;
				}
				else if (displayName.ToUpper().StartsWith("Dell" .ToUpper()))
				{
					// Because this name test runs before the publisher tests, a rating-0 program
					// named "Dell Power Tools" scores 6 here. It never reaches the Dell publisher
					// rule, which would have given 52 plus the name's 16 characters, or 68.
					score = 6;
				}
				else if (displayName.ToUpper().Contains("Server System Utilities (BIOS & Drivers)" .ToUpper()))
				{
					// The display-name tests from here use Contains, so the text may appear
					// anywhere in the name. Scores in this group start at 50, far above the 4 to
					// 10 given by the vendor prefixes.
					score = 50;
				}
				else if (displayName.ToUpper().Contains("Optimizer" .ToUpper()))
				{
					// Any rating-0 name containing "optimizer" in any case, such as "Power
					// Optimizer", scores 50 unless one of the prefix tests above matched it first.
					score = 50;
				}
				else if (displayName.ToUpper().Contains("Server System Utilities (BIOS & Drivers)" .ToUpper()))
				{
					score = 60;
				}
				else if (displayName.ToUpper().Contains("Installation" .ToUpper()))
				{
					// Matches the word anywhere in the uppercased name, so "Driver installation
					// helper" scores 50.
					score = 50;
				}
				else if (publisher.ToUpper().Contains("Dell" .ToUpper()))
				{
					// Publisher rules add the display name's length. Enumerable.Count over a
					// string counts its UTF-16 chars, so it equals displayName.Length. A
					// Dell-published program named "Backup Agent" (12 chars) scores 52 + 12 = 64.
					// publisher is uppercased only when every name test has failed, so a null
					// publisher throws only once a call reaches this test.
					score = 52 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("EMC" .ToUpper()))
				{
					// EMC shares Dell's base of 52, so a 15-character name from either publisher
					// scores 67.
					score = 52 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("WYSE" .ToUpper()))
				{
					// Publisher fragments are tried in order and the first hit wins. A short
					// fragment takes every publisher containing it, including ones a longer
					// fragment further down was written for. A new rule only has an effect if no
					// earlier fragment is contained in the publisher names it targets.
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("VMWARE" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("BROADCOM" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("ARIBA" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("INTEL" .ToUpper()))
				{
					// Reached only by names that do not start with "Intel", since the prefix test
					// above already scored those 10. A program named "Graphics Control Panel" (22
					// chars) from a publisher containing INTEL scores 68 + 22 = 90.
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Microsoft Office" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("HM" .ToUpper()))
				{
					// This two-letter fragment matches any uppercased publisher holding those
					// letters side by side anywhere. "Brahms Audio" becomes "BRAHMS AUDIO",
					// contains them, and scores 68 plus the name length.
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("MJ Research" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Logitech" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Hewlett-Packard" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Adobe" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Google" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Microsoft Corporation" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Microsoft .NET" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Microsoft Visual Studio" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Microsoft Visual C++" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Microsoft" .ToUpper()))
				{
					// The bare "Microsoft" test catches each publisher containing that word that
					// none of the more specific Microsoft fragments above took. All of them give
					// the same 68 plus the name length, so which one fires does not change the
					// score.
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("HP" .ToUpper()))
				{
					// Like the other short fragments, "HP" matches anywhere in the publisher. "HP
					// Development Company" gives 68 plus the name length, as does any publisher
					// whose uppercased text holds H followed by P.
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Mozilla Corporation" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Unlisted Publisher 1" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Unlisted Publisher 2" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Unlisted Publisher 3" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Unlisted Publisher 4" .ToUpper()))
				{
					// A few publisher rules use bases of 52, 58 or 62 instead of 68. With a
					// 10-character name they give 62, 68 or 72 rather than 78.
					score = 62 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Unlisted Publisher 5" .ToUpper()))
				{
					score = 52 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Unlisted Publisher 6" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Unlisted Publisher 7" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Digital Wave" .ToUpper()))
				{
					score = 52 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Citrix" .ToUpper()))
				{
					// This group adds the name length to 58, so a 20-character name from a
					// matching publisher scores 78.
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Sybase" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Axeda" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Wyse Technology" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Hewlett Packard" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("CDC" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Trend Micro" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Intland Software" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Oracle Corporation" .ToUpper()))
				{
					score = 68 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Btinternet Ltd" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("SQL Server" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("HP Inc." .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("The Apache Software Foundation" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Microsoft Azure" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Sun Microsystems, Inc." .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("EVGA" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (publisher.ToUpper().Contains("Vertica" .ToUpper()))
				{
					score = 58 + Enumerable.Count<char>(displayName);
				}
				else if (displayName.ToUpper().Contains("Microsoft Visual C++" .ToUpper()))
				{
					// Reached only when no publisher fragment matched, for example when the
					// publisher is an empty string. A display name containing "Microsoft Visual
					// C++" then scores 20 plus its length, so a 40-character redistributable name
					// gives 60.
					score = 20 + Enumerable.Count<char>(displayName);
				}
				else if (uninstallString.Length > 10 && uninstallString.Contains("Microsoft Corporation") && uninstallString.Contains("SilentUninstall.cmd") && displayName.Contains("Microsoft Visual C++ 2012 x64 Minimum Runtime - 11.0.51106.1"))
				{
					// The condition guarding this line compares without uppercasing, so its
					// Contains calls are case-sensitive, unlike every other test here.
					// uninstallString is read only in that condition, and a null value throws at
					// its Length check if a call gets this far.
					score = 58 + Enumerable.Count<char>(displayName);
				}
			}
			// Score is still 0 when the rating was nonzero or when no heuristic matched. Only then
			// does the rating band decide the score, so a heuristic hit always takes precedence
			// over the band and the jitter.
			if (score == 0)
			{
				score = Math.Max(jitter, 10);
				// Lower ratings map to higher bands. Rating 1 adds the jitter to 74, giving 74 to
				// 83; with a jitter of 7 it scores 81.
				if (rating == 1)
				{
					score = 74 + jitter;
				}
				else if (rating == 2)
				{
					// Rating 2 spans 61 to 70, which sits just below the rating-1 band.
					score = 61 + jitter;
				}
				else if (rating == 3)
				{
					// Rating 3 spans 26 to 35, and rating 4 below it spans 9 to 18. The bands
					// never overlap, so the rating alone fixes the order between them.
					score = 26 + jitter;
				}
				else if (rating == 4)
				{
					score = 9 + jitter;
				}
				else
				{
					// Rating 5, a rating of 0 with no heuristic hit, and any value outside 1 to 4,
					// negatives included, keep just the jitter of 0 to 9.
					score = jitter;
				}
			}
			// Raises a jitter of 0 to 1, so the method never returns 0 or less. The band and
			// heuristic scores are already at least 4.
			score = Math.Max(1, score);
			// Caps the score at 92. Only heuristic scores with a name length added can pass it: a
			// base of 68 plus a 30-character name is 98 and comes back as 92, so long names from
			// those publishers all tie at the cap. The highest band, 74 + 9 = 83, stays below it.
			if (score > 92)
			{
				score = 92;
			}
			// The returned score is always between 1 and 92.
			return score;
		}
	}
}
