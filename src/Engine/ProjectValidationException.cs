/*
 * Exception for a project name that no license accepts, optionally tied to one feature. Every
 * constructor chains to the three-argument one, which builds the message and sets Feature only
 * when a feature is given; otherwise Feature keeps its default value.
 */
using Common.Licensing.Objects;
using System;

namespace Common.Licensing.Engine
{
    public class ProjectValidationException : Exception
    {
        public string ProjectName { get; }

        public Feature Feature { get; }

        /// <summary>
        /// Passing null here resolves to the Exception overload, because null cannot convert to
        /// Feature, so no feature and no inner exception are set.
        /// </summary>
        public ProjectValidationException(string projectName)
            : this(projectName, null)
        {
        }

        public ProjectValidationException(string projectName, Exception innerException)
            : this(projectName, null, innerException)
        {
        }

        public ProjectValidationException(string projectName, Feature feature)
            : this(projectName, feature, null)
        {
        }

        public ProjectValidationException(string projectName, Feature? feature, Exception innerException)
            : base(GetMessage(projectName, feature), innerException)
        {
            ProjectName = projectName;

            if (!feature.HasValue)
            {
                return;
            }

            Feature = feature.Value;
        }

        private static string GetMessage(string projectName, Feature? feature)
        {
            var featureInfo = string.Empty;
            if (feature.HasValue)
            {
                // With a feature the message reads "No license found for the feature '...' for the
                // project '...'"; without one the feature clause is left out.
                featureInfo = $@" for the feature '{feature}'";
            }

            return $@"No license found{featureInfo} for the project '{projectName}'";
        }
    }
}
