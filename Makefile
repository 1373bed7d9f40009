# The native stand-ins (stubs/duxbury, stubs/kernel32) are built into one folder, which the
# program and the tests load them from.
NATIVE := $(CURDIR)/build/native
export LD_LIBRARY_PATH := $(NATIVE)
export DUXBURY_RUNTIME := $(NATIVE)

.PHONY: native test run

native: $(NATIVE)/brltrn64.dll $(NATIVE)/kernel32.dll

$(NATIVE)/brltrn64.dll: stubs/duxbury/brltrn64.c
	mkdir -p $(NATIVE)
	gcc -shared -fPIC -O2 -Wall -o $@ $<

$(NATIVE)/kernel32.dll: stubs/kernel32/kernel32.c
	mkdir -p $(NATIVE)
	gcc -shared -fPIC -O2 -Wall -o $@ $<

test: native
	dotnet test tests/MathEditor.Tests

run: native
	@dotnet build src --nologo -v q -clp:NoSummary >&2
	@dotnet run --project src --no-build
