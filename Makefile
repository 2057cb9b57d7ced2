# Builds the FlexNet stand-in, the library, its tests and the example; runs them under Mono and Xvfb.
CONFIGURATION ?= Release
OUTPUT := bin/$(CONFIGURATION)/net48
XVFB ?= xvfb-run -a
NUGET_PACKAGES ?= $(HOME)/.nuget/packages
export LD_LIBRARY_PATH := $(CURDIR)/build:$(LD_LIBRARY_PATH)

.PHONY: all test example

all: build/liblmgr11.so
	dotnet build tests/Common.Licensing.Tests.csproj -c $(CONFIGURATION)
	dotnet build example/Example.csproj -c $(CONFIGURATION)

build/liblmgr11.so: stubs/flexnet/lmgr.c
	mkdir -p build
	gcc -shared -fPIC -Wall -o $@ $<

test: all
	$(XVFB) mono $(NUGET_PACKAGES)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
		tests/$(OUTPUT)/Common.Licensing.Tests.dll -parallel none -noshadow

example: all
	$(XVFB) mono example/$(OUTPUT)/Example.exe "$(LICENSE_FILE)" "$(PROJECT)"
