/*
 * Opens the fixed custom-indicators migration notes page through Tools.OpenLink.
 */
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Custom.Migration {
	public static class ShowMigrationNotes {
		private const string MigrationNotesUrl = @"https://help.example/user-guides/custom-indicators-migration-notes";

		public static void Show() {
			Tools.OpenLink(MigrationNotesUrl);
		}
	}
}
