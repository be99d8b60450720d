namespace Drarivan.Common
{
    class WorkerName
    {
        /// <summary>
        /// This is the current worker DLL name.
        /// </summary>
        public const string workerDLL = "Drarivan.ISISXpress6.Common.6.0.2.2.ssm";
    }
}
