/*
 * Entry point: exits with 1 when there are fewer than three arguments, 2 when migrating from
 * args[1] to args[2] is refused, and otherwise 0.
 */
using System;

namespace MigrationTool
{
    internal static class Program
    {
        [STAThread]
        internal static int Main(string[] args)
        {
            if (args == null || 3 > args.Length)
            {
                return 1;
            }

            var src = new TraderMigrator(args[1]);
            var dst = new TraderMigrator(args[2], args[0]);
            if (!src.MigrateTo(dst))
            {
                return 2;
            }
            return 0;
        }
    }
}
