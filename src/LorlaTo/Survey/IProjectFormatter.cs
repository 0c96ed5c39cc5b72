/*
 * Contract for reading a Project from a stream and writing one back.
 */
using System.IO;

namespace LorlaTo.Survey
{
    public interface IProjectFormatter
    {
        Project ReadProject(Stream stream);
        bool WriteProject(Stream stream, Project project);
    }
}
