using MathEditor.Models;
using MathEditor.Services;

namespace MathEditor.Tests;

public class ProgramTests
{
    [Fact]
    public void HandleLineTranslatesBrailleCellsAndRejectsOtherText()
    {
        var output = new StringWriter();
        using (var program = new Program(headless: true, output))
        {
            program.HandleLine("⠭⠬⠼⠂");
            program.HandleLine("{");
        }

        var lines = output.ToString().Split(Environment.NewLine);
        Assert.Equal("Braille: ⠭⠬⠼⠂", lines[0]);
        Assert.Equal("LaTeX: x+1", lines[1]);
        Assert.StartsWith("MathML: <math", lines[2]);
        Assert.Contains("Math Viewer: not available", lines);
        Assert.Equal("Error: not ASCII braille: {", lines[^2]);
    }

    [Fact]
    public void ShowMathViewerReturnsFalseWhenNoMathViewerIsRegistered()
    {
        Assert.False(new MathServerInterop(new AppConfig()).ShowMathViewer("<math><mi>x</mi></math>"));
    }
}
