/*
 * A data transfer object carrying a single integer value.
 */
namespace Jalrinix.Schedule.Samples;

public class SampleDto
{
    public int Value { get; set; }
}
