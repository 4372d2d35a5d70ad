# Builds the program, its stand-ins and its tests; runs the tests and the program under Mono.
NUGET := $(shell dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')
XUNIT := $(NUGET)xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
BIN := src/bin/Debug/net48
export MONO_IOMAP := all
# Without a display the windows go to a virtual one.
X := $(if $(DISPLAY),,xvfb-run -a -s "-screen 0 1024x768x24")

.PHONY: build test run
build:
	dotnet build tests/Tests.csproj

test: build
	$(X) mono $(XUNIT) tests/bin/Debug/net48/Tests.dll -noshadow

# The web services' stand-in answers at the settings' address while the program runs;
# the stand-in device's state folders are under GARMEVIK_DEVICE_DIR.
GARMEVIK_DEVICE_DIR ?= $(CURDIR)/stubs/native/devices
export GARMEVIK_DEVICE_DIR
run: build
	mono stubs/WebServices/bin/Debug/net48/WebServices.exe stubs/WebServices/data & \
	$(X) mono $(BIN)/Detector_Tools.exe; kill $$!
