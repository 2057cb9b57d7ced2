/*
 * Console program that opens the licence file named by the first argument through a
 * LicenseController for two versioned features and prints what the controller reports for each
 * feature and its projects. It then checks the project named by the second argument, runs a test
 * checkout, a real checkout and a borrow-and-return through BorrowEngine, and prints the errors
 * and states. Finally it checks in and disposes the controller.
 */
using System;
using System.Collections.Generic;
using Common.Licensing.Engine;
using Common.Licensing.Objects;

namespace Example
{
    /// <summary>
    /// Runs the library's jobs for the first two features on one licence file.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Both arguments are required; with fewer, only the usage text is printed and no
            // controller is created.
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: Example.exe <licence file> <project>");
                return;
            }

            // The same array is given to the controller and looped over below, so every printed
            // feature is one the controller was built for.
            VersionedFeature[] features =
            {
                new VersionedFeature(Feature.UniversalPlantViewer, new Version(1, 0)),
                new VersionedFeature(Feature.UniversalPlantViewer_Small, new Version(2, 1))
            };
            LicenseController controller = new LicenseController(args[0], features);

            foreach (VersionedFeature versionedFeature in features)
            {
                Feature feature = versionedFeature.Feature;
                Console.WriteLine($"{feature}: exists {controller.Exists(feature)}, company '{controller.GetCompanyInfo(feature)}'");
                foreach (KeyValuePair<string, string> pair in controller.GetFeatureInfos(feature))
                {
                    Console.WriteLine($"    {pair.Key}: {pair.Value}");
                }

                Console.WriteLine($"    expires {controller.GetExpirationDate(feature):d}, created {controller.GetCreationDate(feature):d}");
            }

            foreach (KeyValuePair<Feature, List<string>> projects in controller.GetFeatureProjects())
            {
                Console.WriteLine($"{projects.Key} projects: {string.Join(", ", projects.Value)}");
            }

            try
            {
                // A rejected project is reported by a ProjectValidationException, whose message is
                // printed; exceptions of other types are not caught here.
                controller.ValidateProject(args[1]);
                Console.WriteLine($"Project '{args[1]}' is licensed.");
            }
            catch (ProjectValidationException ex)
            {
                Console.WriteLine(ex.Message);
            }

            Console.WriteLine($"Test checkout: {controller.TestFeatures(out Dictionary<Feature, string> testErrors)}");
            PrintErrors(testErrors);

            // The returned bool is not used; the outcome shows in the printed errors and in the
            // states listed after them.
            controller.TryCheckOut(out Dictionary<Feature, string> checkoutErrors);
            Console.WriteLine("Checkout:");
            PrintErrors(checkoutErrors);
            foreach (KeyValuePair<Feature, LicenseState> state in controller.GetFeatureStates())
            {
                Console.WriteLine($"{state.Key}: {state.Value}");
            }

            Console.WriteLine($"Demo mode: {controller.DemoMode}, evaluation: {controller.IsEvaluation()}");

            BorrowEngine borrowEngine = new BorrowEngine(controller);
            borrowEngine.Borrow();
            borrowEngine.Return();

            controller.CheckIn();
            controller.Dispose();
        }

        private static void PrintErrors(Dictionary<Feature, string> errors)
        {
            foreach (KeyValuePair<Feature, string> error in errors)
            {
                // Each new line inside an error text gets the same four-space indent, so
                // multi-line messages stay aligned under their feature.
                Console.WriteLine($"    {error.Key}: {error.Value.Replace("\n", "\n    ")}");
            }
        }
    }
}
