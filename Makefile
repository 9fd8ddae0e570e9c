# Builds memoclip with Debian's Mono: the runtime stand-ins into build/lib/, the launcher into build/.
LIB = build/lib
STUBS = $(LIB)/utopiat.Host.dll $(LIB)/Produire.Core.dll $(LIB)/Produire.WinControl.dll \
	$(LIB)/Produire.File.dll $(LIB)/Produire.CoreLibrary.dll

all: build/memoclip.exe

$(LIB)/utopiat.Host.dll: stubs/utopiat.Host.cs
$(LIB)/Produire.Core.dll: stubs/Produire.Core.cs
$(LIB)/Produire.WinControl.dll: stubs/Produire.WinControl.cs
$(LIB)/Produire.File.dll $(LIB)/Produire.CoreLibrary.dll: stubs/Produire.Library.cs
$(STUBS):
	mkdir -p $(LIB)
	mcs -target:library -r:System.Windows.Forms -out:$@ $<

build/memoclip.PApplication.resources: src/memoclip.PApplication.resx $(STUBS)
	resgen -usesourcepath $< $@

build/memoclip.exe: src/memoclip.cs build/memoclip.PApplication.resources stubs/memoclip.rdrx
	mcs -target:winexe -r:System.Windows.Forms -r:$(LIB)/Produire.Core.dll -out:$@ \
		-resource:build/memoclip.PApplication.resources -resource:stubs/memoclip.rdrx,memoclip.memoclip.rdrx $<

build/test.exe: tests/test.cs build/memoclip.exe
	mcs -r:System.Windows.Forms -r:build/memoclip.exe -out:$@ $<

test: build/test.exe
	xvfb-run -a bash tests/run

.PHONY: all test
