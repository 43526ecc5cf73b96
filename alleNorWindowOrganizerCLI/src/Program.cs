/*
 * Entry point that returns the CLI result as the process exit code.
 */
namespace alleNor.WindowOrganizerCLI
{
    class Program
    {
        static int Main(string[] args)
        {
            var cli = new CLI();
            return cli.run(args);
        }
    }
}
