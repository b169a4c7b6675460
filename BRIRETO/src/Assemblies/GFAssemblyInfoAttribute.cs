/*
 * Assembly-level attribute that stores a build hash, user name and machine name given at
 * construction, exposes them as read-only properties, and formats them as three labelled lines.
 */
namespace BRIRETO.Assemblies {
    using System;

    [AttributeUsage(AttributeTargets.Assembly)]
    public class GFAssemblyInfoAttribute : Attribute {
        public string UserName { get; }

        public string MachineName { get; }

        public string BuildHash { get; }

        /// <summary>
        /// Argument order is hash, then user, then machine, so positional arguments where the
        /// attribute is applied must follow it.
        /// </summary>
        public GFAssemblyInfoAttribute(
                string buildHash,
                string buildUserName,
                string buildMachineName) {
            this.BuildHash = buildHash;
            this.UserName = buildUserName;
            this.MachineName = buildMachineName;
        }

        public override string ToString() {
            return
                "User: " + this.UserName + Environment.NewLine +
                "Machine: " + this.MachineName + Environment.NewLine +
                "Build hash: " + this.BuildHash;
        }
    }
}
