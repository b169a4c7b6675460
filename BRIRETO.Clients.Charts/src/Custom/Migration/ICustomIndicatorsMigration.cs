/*
 * Declares a single registration call for indicator migration.
 */
namespace BRIRETO.Clients.Charts.Custom.Migration;

public interface ICustomIndicatorsMigration
{
	void Register();
}
